using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Browser;

#region Loader Namespace
namespace Loader
{
	#region Page Class
	public class Page : Canvas
	{
		#region Defines, Variables
		private const double	c_TimerSizeInPoints = 200;
		private const double	c_SongVolume		= 0.7;
		private const String	c_LoadingSong		= "Tension-ArtistName.wma";
		private       bool		AnimNote1IsPlaying	= false;
		private       bool		AnimNote2IsPlaying	= false;
		private       bool		AnimNote3IsPlaying	= false;
		private       bool		AnimNote4IsPlaying	= false;
		private		  Slider  	positionSlider;
		private		  Storyboard 	Timer, AnimNote1, AnimNote2, AnimNote3, AnimNote4;
		private		  MediaElement  Media;
		private		  HtmlTimer		LoadTimer;
		private		  Canvas		mainCanvas;

		/// <summary>
		/// Tick lengths for the timer storyboard; index 1 is 100 ms, so 200 steps of one per run
		/// take about 20 seconds.
		/// </summary>
		TimeSpan[] _duration = { new TimeSpan(0, 0, 0, 0, 250), new TimeSpan(0, 0, 0, 0, 100), new TimeSpan(0, 0, 0, 0, 25) };
		#endregion

		public Page()
		{
			this.Loaded += new EventHandler(Page_Loaded);
		}

		//
		//	Initialize the loading page
		//
		void Page_Loaded(object sender, EventArgs args)
		{
			// The direct cast throws if "ControlPanel" is missing or of another type; the "as"
			// lookups below give null instead.
			mainCanvas	= (Canvas)this.FindName("ControlPanel");
			Timer		= this.FindName("Timer") as Storyboard;
			Media       = this.FindName("Media") as MediaElement;
			AnimNote1   = this.FindName("anim_note1") as Storyboard;
			AnimNote2   = this.FindName("anim_note2") as Storyboard;
			AnimNote3   = this.FindName("anim_note3") as Storyboard;
			AnimNote4   = this.FindName("anim_note4") as Storyboard;

			// Initialize the ControlPanel layer colors
			mainCanvas.Background		= new SolidColorBrush(Color.FromRgb(0,0,0));

			// Find the Position slider and connect it
			this.positionSlider = (Slider)this.FindName("Position");
			this.positionSlider.PropertyChanged += new PropertyChangedEventHandler(PositionSlider_PropertyChanged);
			this.positionSlider.TotalReached    += new PropertyChangedEventHandler(PositionSlider_TotalReached);
			// Total is set before Value because its setter always redraws, and the redraw divides
			// by total.
			this.positionSlider.Total			= c_TimerSizeInPoints;
			// No redraw happens here because the value is already 0.
			this.positionSlider.Value			= 0;

			Downloader oDownloader				= new Downloader();
			oDownloader.DownloadProgressChanged	+= new System.EventHandler(oDownloader_DownloadProgressChanged);

			// Initialize song position timer & Start
			Timer.Duration                      = _duration[1];
			Timer.Begin();

			// We must set the volume and source before Play is called
			Media.Source						= new Uri(c_LoadingSong, UriKind.Relative);
			Media.Volume						= c_SongVolume;
			// Stopping first makes Play start the song from the beginning.
			Media.Stop();
			Media.Play();

			// We want to know when these animations are completed
			Timer.Completed		+= new EventHandler(storyboardTimer_Completed);
			AnimNote1.Completed	+= new EventHandler(AnimNote1_Completed);
			AnimNote2.Completed += new EventHandler(AnimNote2_Completed);
			AnimNote3.Completed += new EventHandler(AnimNote3_Completed);
			AnimNote4.Completed += new EventHandler(AnimNote4_Completed);
		}

		void AnimNote1_Completed(object sender, EventArgs e)
		{
			AnimNote1IsPlaying = false;

			// Reset animation
			AnimNote1.Stop();
		}

		void AnimNote2_Completed(object sender, EventArgs e)
		{
			AnimNote2IsPlaying = false;

			// Reset animation
			AnimNote2.Stop();
		}

		void AnimNote3_Completed(object sender, EventArgs e)
		{
			AnimNote3IsPlaying = false;

			// Reset animation
			AnimNote3.Stop();
		}

		void AnimNote4_Completed(object sender, EventArgs e)
		{ 
			AnimNote4IsPlaying = false;

			// Reset animation
			AnimNote4.Stop();
		}

		void storyboardTimer_Completed(object sender, EventArgs e)
		{
			// The flag stops a running note from restarting on every tick. Only its Completed
			// handler clears it.
			if(AnimNote1IsPlaying == false)
			{
				AnimNote1IsPlaying = true;

				// Stop animation
				AnimNote1.Stop();

				// Begin animation
				AnimNote1.Begin();
			}

			if(AnimNote2IsPlaying == false)
			{
				AnimNote2IsPlaying = true;

				// Stop animation
				AnimNote2.Stop();

				// Begin animation
				AnimNote2.Begin();
			}

			if(AnimNote3IsPlaying == false)
			{
				AnimNote3IsPlaying = true;

				// Stop animation
				AnimNote3.Stop();

				// Begin animation
				AnimNote3.Begin();
			}

			if(AnimNote4IsPlaying == false)
			{
				AnimNote4IsPlaying = true;

				// Stop animation
				AnimNote4.Stop();

				// Begin animation
				AnimNote4.Begin();
			}

			// Initialize song position timer & Start
			Timer.Duration						= _duration[1];
			// Each completed tick starts the next one, so the timer repeats until TotalReached
			// stops it.
			Timer.Begin();

			// Counted after the next tick has begun, so the Stop in TotalReached is the last word.
			positionSlider.Value++;
		}

		//
		//	Handle Loader events
		//

		void oDownloader_DownloadProgressChanged(object sender, System.EventArgs e)
		{

		}

		void PositionSlider_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{

		}

		void PositionSlider_TotalReached(object sender, PropertyChangedEventArgs e)
		{
			// Resetting to 0 redraws with value below total, so TotalReached is not raised again
			// from here.
			this.positionSlider.Value=0;

			// Stop the Timer
			Timer.Stop();

			// Close the menu
			mainCanvas.Visibility = System.Windows.Visibility.Collapsed;

			// Stop the Loading Song
			Media.Stop();

			// Stop the note animation
			AnimNote1.Stop();
			AnimNote2.Stop();
			AnimNote3.Stop();
			AnimNote4.Stop();
		}

		private void timer_Completed(object sender, EventArgs e)
		{
			this.positionSlider.Value++;
		}
	}
	#endregion
}
#endregion
