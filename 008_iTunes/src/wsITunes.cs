/*
 * Script-callable web service that serves generated song data. GetAllSongs calls BuildSong for
 * counters 0 through 29 and returns the 30 songs as a list. Each field is derived arithmetically
 * from the counter, not read from a store.
 */
using System;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Collections.Generic;
using System.Web.Script.Services;

/// <summary>
/// Summary description for wsITunes
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
[ScriptService]
public class wsITunes : System.Web.Services.WebService {
    
    [WebMethod]
    public List<Song> GetAllSongs ()
    {
        List<Song> SongList = new List<Song>();

        for (int iCounter = 0; iCounter < 30; iCounter++)
        {
            Song TheSong = BuildSong(iCounter);

            SongList.Add(TheSong);
        }

        // Returns null rather than an empty list when no songs were added.
        if (SongList.Count == 0)
        {
            return null;
        }
        else
        {
            return SongList;
        }
    }

    /// <summary>
    /// For iCounter 2, Name is "302", Time "402", Artist "498" (it counts down), Album "602", Genre
    /// "702", MyRating "102" and PlayCount 102.
    /// </summary>
    static Song BuildSong(int iCounter)
    {
        Song TheSong = new Song();

        TheSong.ID = iCounter;
        TheSong.Name = Convert.ToString(300 + iCounter);
        TheSong.Time = Convert.ToString(400 + iCounter);
        TheSong.Artist = Convert.ToString(500 - iCounter);
        TheSong.Album = Convert.ToString(600 + iCounter);
        TheSong.Genre = Convert.ToString(700 + iCounter);
        TheSong.MyRating = Convert.ToString(100 + iCounter);
        TheSong.PlayCount = 100 + iCounter;
        // Uses the local time at build, so the songs in one call share nearly the same value.
        TheSong.LastPlayed = DateTime.Now;

        return TheSong;
    }
}
