// Stand-in for the Silverlight 1.1 plug-in (System.Windows.Controls): canvas, text, image and media
// elements. Nothing is drawn, decoded or played aloud; media time runs on the page clock.
using System.Collections.ObjectModel;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Media;

namespace System.Windows.Controls
{
    public class Canvas : UIElement
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(typeof(double), 0.0);
        public static readonly DependencyProperty TopProperty = new DependencyProperty(typeof(double), 0.0);
        public static readonly DependencyProperty ZIndexProperty = new DependencyProperty(typeof(int), 0);

        public Canvas()
        {
            Children = new VisualCollection(this);
        }

        public VisualCollection Children { get; private set; }
        public Brush Background { get; set; }
    }

    public class VisualCollection : Collection<UIElement>
    {
        readonly Canvas owner;

        internal VisualCollection(Canvas owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, UIElement item)
        {
            // Only insertion is handled here: the element is parented even if it already has a
            // parent, and a removed or replaced child keeps its Parent and stays reachable by
            // FindName, where the platform rejects an element that already has a parent and
            // detaches one that is removed.
            base.InsertItem(index, item);
            owner.Own(item);
        }
    }

    public class TextBlock : UIElement
    {
        public string Text { get; set; } = "";
        public double FontSize { get; set; } = 14.666;
        /// <summary>
        /// Foreground starts null here, where the platform's TextBlock starts with a black brush.
        /// </summary>
        public Brush Foreground { get; set; }

        /// <summary>
        /// No renderer measures the text: each character counts as half the font size.
        /// </summary>
        public double ActualWidth { get { return Text.Length * FontSize / 2; } }
    }

    /// <summary>
    /// What an image or a media element was set from, and its bytes.
    /// </summary>
    internal class Content
    {
        internal readonly string Name;
        internal readonly byte[] Bytes;

        Content(string name, byte[] bytes)
        {
            Name = name;
            Bytes = bytes;
        }

        internal static Content Of(Uri uri)
        {
            return new Content(uri.OriginalString, WebApplication.Current.Read(uri));
        }

        /// <summary>
        /// The whole download when part is null, else the zip entry of that exact name.
        /// </summary>
        internal static Content Of(Downloader downloader, string part)
        {
            if (part == null)
                return new Content(downloader.From, downloader.Bytes);
            using (ZipArchive zip = new ZipArchive(new MemoryStream(downloader.Bytes)))
            {
                ZipArchiveEntry entry = zip.GetEntry(part);
                if (entry == null)
                    throw new ArgumentException(downloader.From + " holds no part " + part);
                MemoryStream bytes = new MemoryStream();
                using (Stream s = entry.Open())
                    s.CopyTo(bytes);
                return new Content(part, bytes.ToArray());
            }
        }

        public override string ToString()
        {
            return Name + " (" + Bytes.Length + " bytes)";
        }
    }

    public class Image : UIElement
    {
        public Transform RenderTransform { get; set; }
        internal Content Source { get; private set; }

        public void SetSource(Downloader downloader, string part)
        {
            Source = Content.Of(downloader, part);
        }
    }

    public class MediaElement : UIElement
    {
        Uri source;
        internal Content Content;
        bool? playAsked;
        TimeSpan from;
        double startedAt;
        int run;

        public double Volume { get; set; } = 0.5;
        public bool AutoPlay { get; set; } = true;
        public double DownloadProgress { get; private set; }
        public Duration NaturalDuration { get; private set; }
        public string CurrentState { get; private set; } = "Closed";

        public event EventHandler DownloadProgressChanged;
        public event EventHandler CurrentStateChanged;
        public event EventHandler MediaEnded;
        public event EventHandler MediaFailed;

        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                Open(() => Content.Of(value));
            }
        }

        public void SetSource(Downloader downloader, string part)
        {
            Content content = Content.Of(downloader, part);
            Open(() => content);
        }

        public TimeSpan Position
        {
            get { return CurrentState == "Playing" ? Within(from + TimeSpan.FromMilliseconds(WebApplication.Current.Now - startedAt)) : from; }
            set
            {
                from = Within(value);
                startedAt = WebApplication.Current.Now;
                if (CurrentState == "Playing")
                    EndAfter();
            }
        }

        public void Play()
        {
            playAsked = true;
            if (Content == null || CurrentState == "Playing")
                return;
            startedAt = WebApplication.Current.Now;
            State("Playing");
            EndAfter();
        }

        public void Pause()
        {
            playAsked = false;
            if (Content == null)
                return;
            from = Position;
            run++;
            State("Paused");
        }

        public void Stop()
        {
            playAsked = false;
            if (Content == null)
                return;
            from = TimeSpan.Zero;
            run++;
            State("Stopped");
        }

        void Open(Func<Content> load)
        {
            Content = null;
            playAsked = null;
            from = TimeSpan.Zero;
            DownloadProgress = 0;
            NaturalDuration = TimeSpan.Zero;
            int opening = ++run;
            State("Opening");
            WebApplication.Current.After(0, () =>
            {
                if (opening != run)
                    return;
                try
                {
                    Content = load();
                }
                catch (Exception)
                {
                    State("Closed");
                    if (MediaFailed != null) MediaFailed(this, EventArgs.Empty);
                    return;
                }
                // NaturalDuration is read only from RIFF/WAVE headers; any other content gets
                // zero, so playing it ends at the next time step, where the platform takes the
                // length from the decoded media.
                NaturalDuration = WaveLength(Content.Bytes);
                DownloadProgress = 1;
                // DownloadProgressChanged fires once, after the whole content is loaded, with
                // progress jumping from 0 to 1, where the platform raises it repeatedly as bytes
                // arrive.
                if (DownloadProgressChanged != null) DownloadProgressChanged(this, EventArgs.Empty);
                if (playAsked ?? AutoPlay)
                    Play();
                else
                    State("Stopped");
            });
        }

        void EndAfter()
        {
            int playing = ++run;
            WebApplication.Current.After((NaturalDuration.TimeSpan - from).TotalMilliseconds, () =>
            {
                if (playing != run)
                    return;
                from = NaturalDuration.TimeSpan;
                run++;
                State("Paused");
                if (MediaEnded != null) MediaEnded(this, EventArgs.Empty);
            });
        }

        void State(string state)
        {
            if (CurrentState == state)
                return;
            CurrentState = state;
            if (CurrentStateChanged != null) CurrentStateChanged(this, EventArgs.Empty);
        }

        TimeSpan Within(TimeSpan t)
        {
            return t < TimeSpan.Zero ? TimeSpan.Zero : t > NaturalDuration.TimeSpan ? NaturalDuration.TimeSpan : t;
        }

        /// <summary>
        /// The length of RIFF/WAVE data (its data size over its byte rate); anything else is zero.
        /// </summary>
        static TimeSpan WaveLength(byte[] b)
        {
            if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE")
                return TimeSpan.Zero;
            int byteRate = 0;
            for (int i = 12; i + 8 <= b.Length; i += 8 + BitConverter.ToInt32(b, i + 4))
            {
                string chunk = Encoding.ASCII.GetString(b, i, 4);
                if (chunk == "fmt ")
                    byteRate = BitConverter.ToInt32(b, i + 16);
                else if (chunk == "data" && byteRate > 0)
                    return TimeSpan.FromSeconds((double)BitConverter.ToInt32(b, i + 4) / byteRate);
            }
            return TimeSpan.Zero;
        }
    }
}
