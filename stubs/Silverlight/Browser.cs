// Stand-in for the Silverlight 1.1 plug-in (System.Windows.Browser): the scriptable mark and the page's timer.
namespace System.Windows.Browser
{
    [AttributeUsage(AttributeTargets.All)]
    public class ScriptableAttribute : Attribute { }

    /// <summary>
    /// Ticks every Interval milliseconds of the page clock while started.
    /// </summary>
    public class HtmlTimer
    {
        int run;
        bool started;

        public int Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            if (started)
                return;
            started = true;
            Next(++run);
        }

        public void Stop()
        {
            started = false;
            run++;
        }

        void Next(int begun)
        {
            WebApplication.Current.After(Interval, () =>
            {
                if (begun != run)
                    return;
                if (Tick != null) Tick(this, EventArgs.Empty);
                if (begun == run)
                    Next(begun);
            });
        }
    }
}
