/*
 * Serializable record for one track, filled by wsITunes.BuildSong and returned in lists by
 * GetAllSongs.
 */
using System;

/// <summary>
/// Summary description for Song
/// </summary>
[Serializable]
public class Song : BaseEntity
{
    public int ID;
    public string Name = string.Empty;
    public string Time = string.Empty;
    public string Artist = string.Empty;
    public string Album = string.Empty;
    public string Genre = string.Empty;
    public string MyRating = string.Empty;
    public int PlayCount = 0;
    /// <summary>
    /// Has no initializer, so stays DateTime.MinValue until set.
    /// </summary>
    public DateTime LastPlayed;
}
