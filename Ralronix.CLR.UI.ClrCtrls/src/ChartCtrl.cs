using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

using Ralronix.CLR.Comm;
using Ralronix.CLR.Core;

namespace Ralronix.CLR.UI.ClrCtrls
{
	/// <summary>
	/// User control that caches the frame, title, ticks and grid in a bitmap and draws the axis
	/// labels and data over it on each paint.
	/// </summary>
	public class ChartCtrl : System.Windows.Forms.UserControl
	{
		#region Constructor
		public ChartCtrl()
		{
			InitializeComponent();

			// A width of 0 makes GDI+ draw one device pixel wide whatever the transform, so data
			// lines stay thin under the plot's scale transform.
			_pnBlack = new Pen( SystemColors.ControlText, 0.0f );
			_pnBlackDisabled = new Pen( SystemColors.GrayText, 0.0f );
			_pnBlackDashed = new Pen( SystemColors.ControlText );
			_pnBlackDashed.DashStyle = DashStyle.Dash;

			_brWindow = new SolidBrush( SystemColors.Window );
			_brControl = new SolidBrush( SystemColors.Control );
			_brBlack = new SolidBrush( SystemColors.ControlText );
			_brBlackDisabled = new SolidBrush( SystemColors.GrayText );

			_sfCentered = new StringFormat();
			_sfCentered.Alignment = StringAlignment.Center;
			_sfCentered.LineAlignment = StringAlignment.Center;

			_data = new TxnClrChart();
		}
		#endregion	

		#region Member Variables
		private readonly RectangleF	_rectTitle = new Rectangle( 0, 1000, 1200, 100 );
		private readonly Rectangle	_rectWin = new Rectangle( -100, -100, 1200, 1200 );
		private readonly Rectangle	_rectChart = new Rectangle( 0, 0, 1000, 1000 );
		
		//------------------

		private Pen		_pnBlack;
		private Pen		_pnBlackDisabled;
		private Pen		_pnBlackDashed;

		private Brush	_brWindow;		//Colour = White
		private Brush	_brControl;		//Colour = Button Backgound (Slight Grey)
		private Brush	_brBlack;		//Colour = Black
		private Brush	_brBlackDisabled; //Colour = Gray
		private StringFormat	_sfCentered;//Align = Center

		private double	_rXMinAxis;
		private double	_rXMaxAxis;
		private double	_rYMinAxis;
		private double	_rYMaxAxis;
		private double	_rXMin;
		private double	_rYMin;

		private string	_strTitle = ClrUI.GetLocalStr("Title");
		private string	_strXAxisLabel = ClrUI.GetLocalStr("XAxis");
		private string	_strYAxisLabel = ClrUI.GetLocalStr("YAxis");

		private double	_rXMax = 100;
		private double	_rYMax = 100;

		private TxnClrChart	_data;
		private Bitmap	_bmpBackground;
		private PointF[]	_pts;

		private System.ComponentModel.IContainer components;
		#endregion

		#region Brushes and Pens
		private Brush TextBrush
		{
			get
			{
				if ( !this.Enabled )
					return _brBlackDisabled;

				return _brBlack;
			}
		}

		private Pen BlackPen
		{
			get
			{
				if ( !this.Enabled )
					return _pnBlackDisabled;

				return _pnBlack;
			}
		}
		#endregion

		#region Text
		public string Title
		{
			get
			{
				return _strTitle;
			}

			set
			{
				if ( _strTitle != value )
				{
					_strTitle = value ?? "";
					_bmpBackground = null;
					Invalidate();
				}
			}
		}

		public string XAxisLabel
		{
			get
			{
				return _strXAxisLabel;
			}

			set
			{
				if ( _strXAxisLabel != value )
				{
					_strXAxisLabel = value ?? "";
					Invalidate();
				}
			}
		}

		public string YAxisLabel
		{
			get
			{
				return _strYAxisLabel;
			}

			set
			{
				if ( _strYAxisLabel != value )
				{
					_strYAxisLabel = value ?? "";
					Invalidate();
				}
			}
		}

		#endregion

		#region Methods
		/// <summary>
		/// txn must not be null, as its fields are read at once. Any change to an axis bound drops
		/// the cached background so ticks are worked out again on the next paint.
		/// </summary>
		public void SetData ( TxnClrChart txn )
		{
			lock ( this )
			{
				_data = txn;
				
				if ( _strTitle != _data.Title )
					_bmpBackground = null;
				_strTitle = _data.Title;
				_strXAxisLabel = _data.XLabel;
				_strYAxisLabel = _data.YLabel;
				
				double rYMin = _data.YMin;
				double rYMax = _data.YMax;

				if ( _data.AutoScale )
				{
					//calculate min and max so that the range can be spread across the screen
					Range ( _data.Y, out rYMin, out rYMax );
				}

				if ( rYMin == rYMax )
				{
					//equal values have no range to spread: one unit either side puts them mid-chart
					rYMin -= 1.0;
					rYMax += 1.0;
				}

				if ( _rYMin != rYMin )
				{
					//chart is being resacaled
					_bmpBackground = null;
					_rYMin = rYMin;
				}

				if ( _rYMax != rYMax )
				{
					_bmpBackground = null;
					_rYMax = rYMax;
				}

				double rXMin=0.0;  //quiet compiler
				double rXMax=0.0;  //quiet compiler
				switch ( _data.ChartType )
				{
					case ChartType.ScatterOnly:
						rXMin = 0.0d;
						rXMax = _data.X.Length - 1;
						break;
					case ChartType.lineOnly:
						rXMin = 0.0d;
						rXMax = _data.Y.Length - 1;
						break;

					// The X range is the first and last X, not the smallest and largest.
					case ChartType.ScatterWithLines:
					case ChartType.ScatterWithErrorBars:
						rXMin = _data.X [0];
						rXMax = _data.X[_data.X.Length - 1];
						break;
				}

				if ( _rXMin != rXMin )
				{
					_bmpBackground = null;
					_rXMin = rXMin;
				}

				if ( _rXMax != rXMax )
				{
					_bmpBackground = null;
					_rXMax = rXMax;
				}
			}

			// Called outside the lock; the paint runs later on the UI thread.
			Invalidate();
		}
		#endregion
		
		#region Raster
		private void ChartCtrl_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			//Calculate chart rectangle

			int nTitleHeight = Math.Max ( 50, this.Height / 10 );

			Rectangle rectChart = new Rectangle ( nTitleHeight * 3 / 2,
                                                  nTitleHeight,
                                                  this.Width - nTitleHeight * 2,
                                                  this.Height - nTitleHeight * 2 );

			// Rebuilt only when null. The axis bounds used for plotting are set only here, so a
			// fresh paint reuses the bounds of the last rebuild.
			if ( _bmpBackground == null )
            {
                // Draw the axes ticks and labels 
				_bmpBackground = new Bitmap ( this.Width, this.Height, g );
				Graphics gBack = Graphics.FromImage ( _bmpBackground );
                
				gBack.FillRectangle ( _brControl, new Rectangle ( 0, 0, this.Width, this.Height ) );

				gBack.FillRectangle ( _brWindow, rectChart );
				gBack.DrawRectangle ( _pnBlack, rectChart );

				// Pixel units keep the text in step with the control's size rather than the screen
				// DPI.
				Font ftTitle = new Font ( "Arial", nTitleHeight/3, FontStyle.Bold, GraphicsUnit.Pixel );
				gBack.DrawString ( _strTitle, ftTitle, TextBrush, new RectangleF ( 0, 0, this.Width, nTitleHeight ), _sfCentered );

				Font ftTicks = new Font ( "Arial", nTitleHeight/4, FontStyle.Regular, GraphicsUnit.Pixel );

				DrawYTicks ( gBack, ftTicks, rectChart, out _rYMinAxis, out _rYMaxAxis  );
				DrawXTicks ( gBack, ftTicks, rectChart, out _rXMinAxis, out _rXMaxAxis  );

				gBack.Dispose();
            }

            // Draw Axes
			g.DrawImage ( _bmpBackground, 0, 0 );

            // Draw Labels
			Font ftLabel = new Font ( "Arial", nTitleHeight/3, FontStyle.Regular, GraphicsUnit.Pixel );

            string sDispXAxisLabel = _strXAxisLabel;

            // For the FFT chart the distance in "kHz (<number> m)" is shown in the user's length
            // units. Given "2 kHz (12.5 m)", "12.5" is parsed and "12.5 m" is replaced, keeping "2
            // kHz (" and ")".
            if ( sDispXAxisLabel != null && _strTitle == ChartFormName.CHART_NAME_FFT )
            {
                int nPosKhzStrStart = sDispXAxisLabel.IndexOf("kHz (");
                int nPosExclaimPoint = sDispXAxisLabel.IndexOf(" m)");

                if ( nPosKhzStrStart >= 0 && nPosExclaimPoint >= 0 )
                {
                    double fVal = 0.0;
                    // Skips the 5 characters of "kHz (" to reach the number.
                    nPosKhzStrStart += 5;
                    string szStr = sDispXAxisLabel.Substring ( nPosKhzStrStart, nPosExclaimPoint - nPosKhzStrStart );
                    // Skips " m" so the closing bracket is kept.
                    nPosExclaimPoint += 2;
                    bool bRet = Double.TryParse(szStr, out fVal);
                    if ( bRet )
                    {
                        string szStrConvert = DisplayFormat.TheInstance.FormatLinearToString(DisplayFormat.TheInstance.LinearUnitsToUserUnits(fVal)) + DisplayFormat.TheInstance.LinearUnitsSuffix;
                        sDispXAxisLabel = sDispXAxisLabel.Substring(0, nPosKhzStrStart) + szStrConvert + sDispXAxisLabel.Substring(nPosExclaimPoint);
                    }
                }
            }            

			g.DrawString ( sDispXAxisLabel, ftLabel, TextBrush, new RectangleF ( 0.0f, this.Height - nTitleHeight * 3 / 5, this.Width, nTitleHeight * 3 / 5 ), _sfCentered );
			
            // Origin goes to the middle of the left margin; rotating -90 makes the label read
            // bottom to top, centred on that point.
            g.TranslateTransform ( nTitleHeight * 2 / 5, this.Height / 2 );
			g.RotateTransform ( -90.0f );
			g.DrawString ( _strYAxisLabel, ftLabel, TextBrush, new PointF ( 0, 0 ), _sfCentered );
			g.ResetTransform();

            // draw graph if data available
			if ( _data == null )
				return;

            if ( _data.X == null && _data.Y != null)
            {
                PlotSeries ( _data.Y, g, rectChart, _rXMinAxis, _rXMaxAxis, _rYMinAxis, _rYMaxAxis);
            }
            else if ( _data.X != null && _data.Y == null)
            {
                PlotSeries(_data.X, g, rectChart, _rXMinAxis, _rXMaxAxis, _rYMinAxis, _rYMaxAxis);
            }
            else if ( _data.X != null && _data.Y != null)
            {
                PlotXYSeries ( _data.X, _data.Y, g, rectChart, _rXMinAxis, _rXMaxAxis, _rYMinAxis, _rYMaxAxis);
			}            
		}

		/// <summary>
		/// Tries tick counts from Height/30 (at least 4) down to 4. Each gets a step of 1, 2 or 5
		/// times a power of ten, and the count whose ticks overshoot the data least wins. For 0..95
		/// at height 300: 6 ticks of 20 overshoot by 5, beating 7 ticks (25) and 10 ticks (85), so
		/// the axis runs 0..100.
		/// </summary>
		private void DrawYTicks ( Graphics g, Font ftTicks, Rectangle rectChart, 
								    out double rYAxisMin, out double rYAxisMax  )
		{
			//determine how many ticks to display: minimum is 4, maximum is  rectChart.Height / 30
			//there'll be more ticks for taller charts (enough to show a label every block of text height)

			int nMinTicksLeft = Math.Max ( rectChart.Height / 30, 4 );

			double rMinRangeLeftOver = _rYMax - _rYMin;		//start out with how big the area is that we want to cover
			int nOptimalNumTicks = 4;						//be the minimum number of ticks by default...
			// Used only when no count fits: 4 ticks with an unrounded step.
			double rOptimalIncrement = rMinRangeLeftOver / (nOptimalNumTicks - 1);					//see comments below
			
			double rIncrement;
			double rExponent;
			for ( int nNumTicks = nMinTicksLeft; nNumTicks >= 4; nNumTicks-- )
			{
				//calculate how big a gap has to be between every tick
				//so that we have enough to fill every section of the chart
				rIncrement = ( _rYMax - this._rYMin ) / ( nNumTicks - 1 );

				//make it look nice by having power of ten nice numbers:
				//1 2 5 10 20 50 100 200 500

				//divide by the lowest exponent (3, 4, 5, 6)
				//then 1 -> 1, 2->2, 3,4,5->5, 6,7,8,9,10->10
				rExponent = Math.Floor ( Math.Log10 ( rIncrement ) );
				rIncrement = rIncrement / Math.Pow ( 10, rExponent );

				if ( rIncrement <= 1 )
				{
					rIncrement = 1;
				}
				else if ( rIncrement <= 2 )
				{
					rIncrement = 2;
				}
				else if ( rIncrement <= 5 )
				{
					rIncrement = 5;
				}
				else
				{
					rIncrement = 10;
				}

				rIncrement = rIncrement * Math.Pow ( 10, rExponent );

				rYAxisMax = rIncrement * Math.Ceiling ( _rYMax / rIncrement );
				rYAxisMin = rIncrement * Math.Floor ( _rYMin / rIncrement );

				int nNeededTicks = (int) ( ( rYAxisMax - rYAxisMin ) / rIncrement + 1 );
				
				if ( nNeededTicks <= nNumTicks )
				{
					//calculate how much space is left over
					double rSpareSpace = (nNumTicks - 1) * rIncrement - (_rYMax - this._rYMin);
					
					//try and find the tighesst fit (nums of ticks with the least wasted spae)
					//  + 0.000001;	We use an arbitrary tiny amount to satisfy the floating point
					//  at least one of the guesses will fit perfectly
					if ( rSpareSpace + 0.000001 < rMinRangeLeftOver )
					{
						//tighest yet!
						rMinRangeLeftOver = rSpareSpace;
						nOptimalNumTicks = nNumTicks;
						rOptimalIncrement = rIncrement;					
					}
				}
			}

			// The returned bounds are the data range widened to whole steps.
			rYAxisMax = rOptimalIncrement * Math.Ceiling ( _rYMax / rOptimalIncrement );
			rYAxisMin = rOptimalIncrement * Math.Floor ( _rYMin / rOptimalIncrement );

			// Decimal places follow the step: 0.05 gives "F2", 20 gives "F0".
			int nRealPlaces = (int) Math.Floor ( Math.Log10 ( rOptimalIncrement ) );

			double rAxisLen = rYAxisMax - rYAxisMin;
			double rTickSpace = (double) rectChart.Height / (double) ( nOptimalNumTicks - 1 );
			
			StringFormat sfTicks = new StringFormat();
			sfTicks.Alignment = StringAlignment.Far;
			sfTicks.LineAlignment = StringAlignment.Center;
				
			for ( int i = 0; i < nOptimalNumTicks; i++ )
			{
				//calculate tick value
					
				double rValue =  rYAxisMin + rAxisLen * ( (double) i / (double) ( nOptimalNumTicks - 1 ) );

				//we don't want silly scientific formatting like 1E+005
				//just print the number with any necessary decimal places
				string szTickLabel = rValue.ToString ( "F" + ( nRealPlaces < 0 ? -nRealPlaces : 0 ) );
								
				// Labels sit right-aligned against the chart's left edge, centred on their grid
				// line.
				PointF ptTick = new PointF ( rectChart.Left, rectChart.Bottom - (int) ( rTickSpace * i ) );
				g.DrawString ( szTickLabel, ftTicks, TextBrush, ptTick, sfTicks );
				g.DrawLine ( _pnBlackDashed, ptTick, new PointF ( rectChart.Right, ptTick.Y ) );
			}
		}

		/// <summary>
		/// Same tick search as the Y axis, from Width/50 (at least 3) down to 3. Unlike Y, the
		/// returned bounds are the raw data range, so the plot fills the chart width exactly.
		/// </summary>
		private void DrawXTicks ( Graphics g, Font ftTicks, Rectangle rectChart,
									out double rXAxisMin, out double rXAxisMax  )
		{	
			rXAxisMin = 0;
			rXAxisMax = 0;
			double rMinX = 0;
			double rMaxX = 0;
			if ( _data.X == null && _data.Y == null )
			{
				return;
			} 			
			else if ( _data.X == null && _data.Y != null )
			{
				// With one series the X values are sample indices.
				rMinX = 0;
				rMaxX = _data.Y.Length - 1;
			}
			else if ( _data.X != null && _data.Y == null )
			{
				rMinX = 0;
				rMaxX = _data.X.Length - 1;
			}
			else if ( _data.X != null && _data.Y != null )
			{
				rMinX = _data.X [ 0 ];
                rMaxX = _data.X [_data.X.Length - 1];
			}

            int nMinTicksLeft = Math.Max(rectChart.Width / 50, 3);

            double rMinRangeLeftOver = rMaxX - rMinX;
            int nOptimalNumTicks = 3;
            double rOptimalIncrement = rMinRangeLeftOver / (nOptimalNumTicks - 1);

			double rIncrement;
			double rExponent;
            for ( int nNumTicks = nMinTicksLeft; nNumTicks >= 3; nNumTicks-- )

            {
				//calculate how big a gap has to be between every tick
				//so that we have enough to fill every section of the chart
                rIncrement = (rMaxX - rMinX)/ (nNumTicks - 1);

				//make it look nice by having power of ten nice numbers:
				//1 2 5 10 20 50 100 200 500

				//divide by the lowest exponent (3, 4, 5, 6)
				//then 1 -> 1, 2->2, 3,4,5->5, 6,7,8,9,10->10
				rExponent = Math.Floor ( Math.Log10 ( rIncrement ) );
				rIncrement = rIncrement / Math.Pow ( 10, rExponent );

				if ( rIncrement <= 1 )
				{
					rIncrement = 1;
				}
				else if ( rIncrement <= 2 )
				{
					rIncrement = 2;
				}
				else if ( rIncrement <= 5 )
				{
					rIncrement = 5;
				}
				else
				{
					rIncrement = 10;
				}

				rIncrement = rIncrement * Math.Pow ( 10, rExponent );

                rXAxisMax = rIncrement * Math.Ceiling(rMaxX / rIncrement);
                rXAxisMin = rIncrement * Math.Floor(rMinX / rIncrement);
		
                int nNeededTicks = (int)((rXAxisMax - rXAxisMin) / rIncrement + 1);

				if ( nNeededTicks <= nNumTicks )
				{
					//calculate how much space is left over
                    double rSpareSpace = (nNumTicks - 1) * rIncrement - (rMaxX - rMinX);
					
					//try and find the tighesst fit (nums of ticks with the least wasted spae)
					//  + 0.000001;	We use an arbitrary tiny amount to satisfy the floating point
					//  at least one of the guesses will fit perfectly
					if ( rSpareSpace + 0.000001 < rMinRangeLeftOver )
					{
						//tighest yet!
						rMinRangeLeftOver = rSpareSpace;
						nOptimalNumTicks = nNumTicks;
						rOptimalIncrement = rIncrement;					
					}
				}
			}

            double rXStart = rOptimalIncrement * Math.Floor(rMinX / rOptimalIncrement);
            double rXEnd = rOptimalIncrement * Math.Ceiling(rMaxX / rOptimalIncrement);

            rXAxisMax = rMaxX;
            rXAxisMin = rMinX;

            int nRealPlaces = (int)Math.Floor(Math.Log10(rOptimalIncrement));

            double rAxisLen = rXEnd - rXStart;
            double rValueRange = rMaxX - rMinX;

            StringFormat sfTicks = new StringFormat();
            sfTicks.Alignment = StringAlignment.Center;
            sfTicks.LineAlignment = StringAlignment.Near;

            for (int i = 0; i < nOptimalNumTicks; i++)
            {
                //calculate tick value
                double rValue;
                //Set the max and min settings properly for first and last tick labels.
                if ( i == 0 )
                    rValue = rXAxisMin;
                else if ( i == nOptimalNumTicks-1 )
                    rValue = rXAxisMax;
                else

                    rValue = rXStart + rAxisLen * ((double)i / (double)(nOptimalNumTicks - 1));

                //we don't want silly scientific formatting like 1E+005
                //just print the number with any necessary decimal places
                string szTickLabel = rValue.ToString("F" + (nRealPlaces < 0 ? -nRealPlaces : 0));
                
                double rOffset = (rValue - rMinX);
                // Positions are measured against the raw data range, matching the plot's X
                // scaling.
                PointF ptTick = new PointF(rectChart.Left + (int)((rOffset / rValueRange) * rectChart.Width), rectChart.Bottom + 2);
                g.DrawString(szTickLabel, ftTicks, TextBrush, ptTick, sfTicks);
                g.DrawLine(_pnBlackDashed, ptTick, new PointF(ptTick.X, rectChart.Top));
			}
		}

		/// <summary>
		/// Draws vals against their index. GDI+ prepends each transform by default, so a point is
		/// first shifted by the minimums, then scaled, then moved to the chart's bottom-left. With
		/// x from 0 to 99 over a 500 px chart, x = 10 lands 50.5 px right of the left edge.
		/// </summary>
		private void PlotSeries( float[] vals, Graphics g, Rectangle rcChart, 
                                    double rxMin, double rxMax, double ryMin, double ryMax)
		{
			g.SetClip ( rcChart );

			//translate transformations are applied in reverse order to how they are intended.
			//since we're plotting, we want the points to be PREpended (not appended) to the transform list
			//so that we're plotting from back to front (which is means that we first have to draw what goes on the front:
			//the black line above the graph.
			g.ResetTransform();

			//Move origin to bottom left of the chart. We're plotting points from top left which is annoying
			//so since we want to end up at the bottom, this transform is the LAST one we do (so it's the first one in the list)
			g.TranslateTransform ( rcChart.Left, rcChart.Bottom );
			
			float xScaleFactor = (float)rcChart.Width / (float)( rxMax - rxMin );
			// Negative so larger values go up the screen.
			float yScaleFactor = -(float)rcChart.Height / (float)( ryMax - ryMin );

			g.ScaleTransform ( xScaleFactor, yScaleFactor );

			g.TranslateTransform ( (float) -rxMin, (float) -ryMin );

			// The point buffer is kept between paints and reallocated only when the sample count
			// changes.
			if ( _pts == null || _pts.Length != vals.Length )
			{
				_pts = new PointF [ vals.Length ];
			}

			for ( int i = 0; i < vals.Length; ++i )
			{
				_pts [i] = new PointF ( i, vals [i] );
			}

			g.DrawLines ( BlackPen, _pts );
		}

		

		/// <summary>
		/// arrY is read at every index of arrX, so it must be at least as long as arrX.
		/// </summary>
		private void PlotXYSeries ( float[] arrX, float[] arrY, Graphics g, Rectangle rcChart, 
									double rxMin, double rxMax, double ryMin, double ryMax )
		{
            g.SetClip(rcChart);

			//translate transformations are applied in reverse order to how they are intended.
			//since we're plotting, we want the points to be PREpended (not appended) to the transform list
			//so that we're plotting from back to front (which is means that we first have to draw what goes on the front:
			//the black line above the graph.
			g.ResetTransform();

			//Move origin to bottom left of the chart. We're plotting points from top left which is annoying
			//so since we want to end up at the bottom, this transform is the LAST one we do (so it's the first one in the list)
			g.TranslateTransform ( rcChart.Left, rcChart.Bottom );
			
			float xScaleFactor = (float)rcChart.Width / (float)( rxMax - rxMin );
			float yScaleFactor = -(float)rcChart.Height / (float)( ryMax - ryMin );

			g.ScaleTransform ( xScaleFactor, yScaleFactor );

			g.TranslateTransform ( (float) -rxMin, (float) -ryMin );

			if ( _pts == null || _pts.Length != arrX.Length )
			{
				_pts = new PointF [ arrX.Length ];
			}

			for ( int i = 0; i < arrX.Length; ++i )
			{
				_pts [i] = new PointF ( (float) arrX [i], (float) arrY [i] );
			}

            g.DrawLines(BlackPen, _pts);
		}

		private void ChartCtrl_Resize(object sender, System.EventArgs e)
		{
			// The cached background is sized to the control, so any resize needs a new one.
			_bmpBackground = null;
			Invalidate();
		}

		/// <summary>
		/// Leaves both bounds NaN for a null or empty array.
		/// </summary>
		private void Range ( float[] vals, out double rMin, out double rMax )
		{
			rMin = double.NaN;
			rMax = double.NaN;

			if ( vals == null || vals.Length == 0 )
				return;

			rMin = rMax = vals [0];

			float v;
			double rV;

			foreach ( float f in vals )
			{
				v = (float) f;
				rV = (double) v;

				rMin = Math.Min ( rMin, rV );
				rMax = Math.Max ( rMax, rV );
			}
		}

		#endregion

		private void ChartCtrl_EnabledChanged ( object sender, EventArgs e )
		{
			//if the control is disabled, the background isn't going to be the same (pen colour)
			//so we mark it dirty and redraw it
			_bmpBackground = null;
			Invalidate();
		}

		#region Control Generated Code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ChartCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF ( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.DoubleBuffered = true;
			this.Name = "ChartCtrl";
			this.Resize += new System.EventHandler ( this.ChartCtrl_Resize );
			this.Paint += new System.Windows.Forms.PaintEventHandler ( this.ChartCtrl_Paint );
			this.EnabledChanged += new System.EventHandler ( this.ChartCtrl_EnabledChanged );
			this.ResumeLayout ( false );

		}
		#endregion
		#endregion
	}
}
