/*
 * Draws a canvas progress bar whose thumb rectangle width is Value scaled by Total against the
 * track rectangle width, raising TotalReached when Value lands on Total. The file also defines its
 * own change-notification delegate, interface and event args.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace Loader
{
	public delegate void PropertyChangedEventHandler(Object sender, PropertyChangedEventArgs e);

	public interface INotifyPropertyChanged
	{
		event PropertyChangedEventHandler PropertyChanged;
	}
	
	public class PropertyChangedEventArgs : EventArgs
	{
			private readonly string propertyName;

			public PropertyChangedEventArgs(string propertyName)
			{
				this.propertyName = propertyName;
			}

			public string PropertyName
			{
				get { return propertyName; }
			}
	}

	public class Slider : Canvas, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		public event PropertyChangedEventHandler TotalReached;
		private double total;
		private double value;

		public Slider()
		{
		}

		public double Total
		{
			get
			{
				return total;
			}

			set
			{
				total = value;
				Update();
			}
		}

		public double Value
		{
			get
			{
				return value;
			}

			set
			{
				// Assigning the current value is ignored, so it neither redraws nor re-raises
				// TotalReached.
				if (this.value != value)
				{
					this.value = value;
					Update();
				}
			}
		}

		private void Update()
		{
			// The track must be the first child and the thumb the second, both Rectangles, or the
			// casts throw.
			Rectangle oTrack = (Rectangle)this.Children[0];
			Rectangle oThumb = (Rectangle)this.Children[1];

			// Value 50, track 300, total 200 gives width 75; widths under 1 snap to 0.
			double position = value * oTrack.Width / total;
			if (position < 1)
      {
				position = 0;
			}
			oThumb.Width = position;

			if(TotalReached != null)
			{
				// Exact equality: stepping 199 to 200 with total 200 fires, while skipping past
				// 200 never does.
				if(total == value) 
				{
					TotalReached(this, new PropertyChangedEventArgs("Update"));
				}
			}
		}

		private void Update(double position)
		{
			Rectangle oTrack = (Rectangle)this.Children[0];

			if (position < 0)
			{
				position = 0;
			}

			if (position > oTrack.Width)
			{
				position = oTrack.Width;
			}

			// Pixels 150 on a 300 track with total 200 give value 100.
			this.value = position * total / oTrack.Width;
			Update();
			OnPropertyChanged(new PropertyChangedEventArgs("Value"));
		}

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}
	}
}
