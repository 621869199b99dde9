using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Browser;
using System.Windows.Input;

namespace CoverFlow
{
    public class Page : Canvas
    {
        private const double c_TimerSizeInPoints = 100;
        private HtmlTimer LoadTimer;
        private double value = 0.0;
        private double total = 1000.0;
        private bool mouseDown = false;
        private Canvas canMain;
        private Canvas canvas0;
        private Canvas canvas1;
        private Canvas canvas2;
        private Canvas canvas3;
        private Canvas canvas4;
        private Canvas canvas5;
        private Canvas canvas6;
        double x1 = 80;
        double y1 = 154;
        double z1 = 154;
        double x2 = 0;
        double x3 = 250;
        double y3 = 250;
        double x4 = 24;
        double y4 = 220;
        private System.Windows.Media.Animation.Storyboard tlBigToRight;
        private bool alreadyWiredUp = false;
        private int iCovers = 0;
        private const Int32 c_TopZIndex = 300;
        private Int32 iMaxZIndex = c_TopZIndex;

        public Page()
        {
            this.Loaded += new System.EventHandler(this.Page_Loaded);
        }


        private void Page_Loaded(object sender, EventArgs args)
        {
            canMain = (Canvas)this.FindName("mainContainer");
            canvas0 = (Canvas)this.FindName("canvas");
            canvas1 = (Canvas)this.FindName("canvas1");
            canvas2 = (Canvas)this.FindName("canvas2");
            canvas3 = (Canvas)this.FindName("canvas3");
            canvas4 = (Canvas)this.FindName("canvas4");
            canvas5 = (Canvas)this.FindName("canvas5");
            canvas6 = (Canvas)this.FindName("canvas6");
            this.canMain.MouseLeftButtonDown += new MouseEventHandler(this.canMain_MouseLeftButtonDown);
            tlBigToRight = (System.Windows.Media.Animation.Storyboard)this.FindName("tlBigToRight");
            tlBigToRight.Completed += new EventHandler(tlBigToRight_Completed);
            loadCovers();
            resetAll();
        }

    
        void tlBigToRight_Completed(object sender, EventArgs e)
        {
            // Once the animation finishes, canvas3 is pushed behind the others.
            canvas3.SetValue(ZIndexProperty, -1);
        }


        void canMain_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            // Stop comes before Begin so a click partway through restarts the animation from the
            // start.
            tlBigToRight.Stop();
            tlBigToRight.Begin();
        }
 

        private void loadCovers()
        {
            //ok lits just add all the canvases now. 
            Stream sRead = this.GetType().Assembly.GetManifestResourceStream("xAML_BlendCandy/CoverFlow-cover.xaml");
            string strXamlMain = (new StreamReader(sRead)).ReadToEnd();
            string xamlCanvasToAdd = "";

            for (int i=1;i<=7 ;i++ )
            {
              // Each copy gets a numeric prefix on every Name attribute, so the 7 copies don't
              // clash on names once they are added to canMain.
              string sTempXaml = strXamlMain.Replace("Name=\"", string.Format("Name=\"{0}_", i.ToString()));
              //we  need to give xxx a value too here
              sTempXaml = sTempXaml.Replace("xxx", i.ToString());
              Canvas cCanToAdd = (Canvas)XamlReader.Load(sTempXaml);
              canMain.Children.Add(cCanToAdd);
            }

           

            sRead.Close();
            sRead.Dispose();
        }


        private void resetAll()
        {
            //zero everything - basically called every time something happens to ensure theres no weirdness. 
            iCovers = canMain.Children.Count;

            for (int i = 0; i < canMain.Children.Count; i++)
            {
                Canvas oCanvas = (Canvas)canMain.Children[i];
                Image oImgCoverBack = (Image)oCanvas.Children[0];
                Image oImgCoverFront = (Image)oCanvas.Children[1];
                

                //zero it all, this doesnt change with the mouse front. 
                oCanvas.SetValue(ZIndexProperty, (double)10);
                oCanvas.Opacity=0.7;

                System.Windows.Media.ScaleTransform oScale;
                System.Windows.Media.SkewTransform oSkew;
                System.Windows.Media.RotateTransform oRotate;
                System.Windows.Media.TranslateTransform oTranslate;

                // The transform names come from the canvas name, with "can" swapped for the
                // transform prefix. For example, "can3" gives "tscale3".
                oScale = (System.Windows.Media.ScaleTransform)oImgCoverBack.FindName(oCanvas.Name.Replace("can","tscale"));
                oSkew = (System.Windows.Media.SkewTransform)oImgCoverBack.FindName(oCanvas.Name.Replace("can","tskew"));
                oRotate = (System.Windows.Media.RotateTransform)oImgCoverBack.FindName(oCanvas.Name.Replace("can","trotate"));
                oTranslate = (System.Windows.Media.TranslateTransform)oImgCoverBack.FindName(oCanvas.Name.Replace("can","ttranslate"));

                // Handlers are attached only on the first pass. Because resetAll runs on every
                // hover, attaching them each time would stack duplicate handlers.
                if (!alreadyWiredUp)
                {
                    oCanvas.MouseLeftButtonDown += new MouseEventHandler(this.oCanvas_MouseLeftButtonDown);
                    oCanvas.MouseEnter +=new MouseEventHandler(this.oCanvas_MouseEnter);
                }

                //set it all for default x positioning, we'll fix that bit up in the mouseover. 
                oCanvas.SetValue(Canvas.LeftProperty, System.Convert.ToDecimal(x4 + (i * (x1) )));
                oCanvas.SetValue(Canvas.TopProperty, System.Convert.ToDecimal(y4));
                oCanvas.Height=y1;
                oCanvas.Width=y1;

                try
                {
                    oImgCoverBack.SetValue(Canvas.TopProperty, System.Convert.ToDecimal(0));
                    oImgCoverBack.SetValue(Canvas.LeftProperty, System.Convert.ToDecimal(0));
                }
                catch
                {
                    //do nothign, the reason we try/catch is because of a bug : sometimes if we mouse over the center cover really fast
                    // we get in a mad state where setting the value is throwing an error :( 
                }
                oScale.ScaleX = 1;
                oScale.ScaleY = 1;

                oTranslate.X = 0;
                oTranslate.Y = -75.687;

                oRotate.Angle = 0;

                oSkew.AngleY = -20.063;

                oImgCoverFront.SetValue(Canvas.TopProperty, System.Convert.ToDecimal(134.348));
                

            }

            // The flag is set after the first full pass, so every canvas present at that point has
            // its handlers attached.
            alreadyWiredUp = true;//we happen every time, set once on mouse enter.
        }

        private void oCanvas_MouseEnter(object sender, MouseEventArgs e)
        {
            Canvas oCanvas = (Canvas)sender;

            Image oImgCoverBack = (Image)oCanvas.Children[0];
            Image oImgCoverFront = (Image)oCanvas.Children[1];

            // Everything goes back to the default layout first, so only the hovered cover ends up
            // enlarged. The handlers get attached on the first call.
            resetAll();
            iMaxZIndex = c_TopZIndex;

           
            System.Windows.Media.ScaleTransform oScale;
            System.Windows.Media.SkewTransform oSkew;
            System.Windows.Media.RotateTransform oRotate;            
            System.Windows.Media.TranslateTransform oTranslate;

            // Cover canvases must be named "can" followed by a number, because the name with "can"
            // removed is parsed as the cover index. Any other name makes ToInt32 throw.
            int iThisCover = System.Convert.ToInt32(oCanvas.Name.Replace("can", ""));


            //now adjust the CSS i want for our turn - yeuch. 
            for (int iCoverNo=1;iCoverNo<=iCovers ;iCoverNo++ )
            {
                // Covers are looked up by name from 1 to iCovers, so the canvases must be numbered
                // "can1" upwards with no gaps. A missing number gives a null canvas here.
                oCanvas = (Canvas)this.FindName("can" + iCoverNo.ToString());
                

                //fade 'em
                oCanvas.Opacity=1;

                // The transforms are always looked up through the hovered cover's back image, not
                // through this cover's own. Name lookup works because the transforms of every
                // cover share one namescope.
                oScale = (System.Windows.Media.ScaleTransform)oImgCoverBack.FindName("tscale" + iCoverNo.ToString());
                oSkew = (System.Windows.Media.SkewTransform)oImgCoverBack.FindName("tskew" + iCoverNo.ToString());
                oRotate = (System.Windows.Media.RotateTransform)oImgCoverBack.FindName("trotate" + iCoverNo.ToString());
                oTranslate = (System.Windows.Media.TranslateTransform)oImgCoverBack.FindName("ttranslate" + iCoverNo.ToString());
                //Here I need  to set the translation
                // its clumbsy for all the ifs so sorry for this. 
                if (iCoverNo == iThisCover)
                {
                    //make the mouseover item the big center one. 
                    oCanvas.SetValue(ZIndexProperty, iMaxZIndex);

                    oScale.ScaleX = 1.8;
                    oScale.ScaleY = 1.8;                    

                    oTranslate.X = 7.087;                   
                    oTranslate.Y = -40.752;

                    oRotate.Angle = 0.544;

                    oSkew.AngleY = 0;

                    // Each cover placed at iMaxZIndex uses up one value, so later covers to the
                    // right sit lower. Every hover starts again from c_TopZIndex.
                    iMaxZIndex--;

                }
                else
                {
 
                    oCanvas.Opacity = 0.7; //adjust opacity
                    //left of center needs a z index behind
                    if (iCoverNo < iThisCover)
                    {
                        oCanvas.SetValue(ZIndexProperty, 10);
                    }
                    // right needs a zindex infront
                    else
                    {
                        // Covers right of the hovered one get the opposite skew so they lean the
                        // other way. Covers on the left keep the -20.063 set in resetAll.
                        oSkew.AngleY = 20.063;
                        oCanvas.SetValue(ZIndexProperty, iMaxZIndex);
                        iMaxZIndex--;
                    }
                        
                }


               
            }
        }

        void oCanvas_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
        }
 
        void timer_Completed(object sender, EventArgs e)
        {
        }


    }
}
