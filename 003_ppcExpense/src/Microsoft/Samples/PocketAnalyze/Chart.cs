using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;
using ppcExpense;

namespace Microsoft.Samples.PocketAnalyze
{
	/// <summary>
	/// Chart Class - implements charting with multiple series support
	/// </summary>
	public class Chart : IDisposable {

		private Color backColor = SystemColors.Window;
		private Color foreColor = SystemColors.WindowText;
		private Color gridColor = SystemColors.Control;
		private Font font = new Font("Tahoma", 8.25f, FontStyle.Regular);
		 
		private Bitmap bitmap;
		private Graphics graphics;

		private ArrayList values;
		private ArrayList colors;
		private ArrayList seriesLabels;
		
		private int width;
		private int height;

		bool showGridX;
		bool showGridY = true;
		bool barChart;
		bool showTrend;
	
		private Random random = new Random();

		public bool HasValues {
			get {
				if (values != null && values.Count > 0) {
					return true;
				}
				else {
					return false;
				}
			}
		}

		public Size Size {
			get {
				return new Size(width, height);
			}
			// Setting Size replaces the bitmap and graphics and disposes the old ones, so a bitmap
			// returned by an earlier Paint is no longer valid.
			set {
				graphics.Dispose();
				bitmap.Dispose();
				this.width = value.Width;
				this.height = value.Height;
				bitmap = new Bitmap(width, height);
				graphics = Graphics.FromImage(bitmap);
			}
		}

		public int Width {
			get {
				return width;
			}
		}

		public int Height {
			get {
				return height;
			}
		}

		public Color BackColor {
			get {
				return backColor;
			}
			set {
				backColor = value;
			}
		}

		public Color ForeColor {
			get {
				return foreColor;
			}
			set {
				foreColor = value;
			}
		}

		public Color GridColor {
			get {
				return gridColor;
			}
			set {
				gridColor = value;
			}
		}

		public Font Font {
			get {
				return font;
			}
			set {
				font = value;
			}
		}

		public bool ShowGridX {
			get {
				return showGridX;
			}
			set {
				showGridX = value;
			}
		}

		public bool ShowGridY {
			get {
				return showGridY;
			}
			set {
				showGridY = value;
			}
		}

		public bool BarChart {
			get {
				return barChart;
			}
			set {
				barChart = value;
			}
		}

		public bool ShowTrend {
			get {
				return showTrend;
			}
			set {
				showTrend = value;
			}
		}

		public Chart(int width, int height) {
			this.width = width;
			this.height = height;
			bitmap = new Bitmap(width, height);
			graphics = Graphics.FromImage(bitmap);
			Clear();
		}

		/// <summary>
		/// This appends a series with a generated label and colour. The colour kind depends on
		/// BarChart at the time of the call, so BarChart should be set before adding series.
		/// </summary>
		public void AddValues(double[] series, string label) {

			values.Add(series);

			if (label != null) {
				seriesLabels.Add(label);
			}
			else {
				// The default label number is the series' 1-based position after it is added.
				seriesLabels.Add("Series " + values.Count.ToString());
			}
			
			if (barChart) {
				colors.Add(anyLightColor());
			}
			else {
				colors.Add(anyColor());
			}
		}
			
		/// <summary>
		/// This empties all three lists together to keep them parallel.
		/// </summary>
		public void Clear() {

			values = null;
			values = new ArrayList();

			colors = null;
			colors = new ArrayList();

			seriesLabels = null;
			seriesLabels = new ArrayList();
		}

		/// <summary>
		/// This redraws into the same bitmap each time and returns that instance. Callers do not
		/// own it, and it is released by Dispose.
		/// </summary>
		public Bitmap Paint() {
		
			ArrayList trendValues = null;
			if (showTrend) {
				trendValues = new ArrayList();
				for (int i=0; i<values.Count; i++) {
					trendValues.Add(trend((double[])values[i]));
				}
			}

			// calculate upper and lower bounds
			int firstIndex = -1;
			// The first series sets the number of points. Both cumulative arrays are sized from
			// it, so later series must not be longer.
			int pointCount = ((double[])values[0]).Length;
			int stepX = 1;
			int minY = 0;
			int maxY = 0;

			if (barChart) {
				double[] cumulative = new double[pointCount];
				foreach (double[] s in values) {
					for (int i=0; i<s.Length; i++) {
						cumulative[i] += s[i];
					}
				}						
				for (int i=0; i<cumulative.Length; i++) {
					maxY = (int)Math.Max(Math.Ceiling(cumulative[i]), maxY);
				}						
			}
			else {
				foreach (double[] series in values) {
					foreach (double val in series) {
						maxY = (int)Math.Max(Math.Ceiling(val), maxY);
					}
				}
			}
							
			// scale values (round to 3 significant digits)
			// With nothing above 0, maxY has no logarithm and stays 0.
			int exp = maxY > 0 ? (int)(Math.Floor(Math.Log10(maxY))) : 0;
			int factor = 1;
			if (exp > 2) {
				factor = (int)(Math.Pow(10, (exp-2)));
			}
			double magnitude = Math.Pow(10, exp);
			// Values are rescaled to about three significant digits, and every plotted value is
			// later divided by factor. For example, maxY 4321 gives exp 3, factor 10 and
			// magnitude 1000, so ceil(4.321)*1000/10 makes maxY 500. For maxY 9999 the result
			// would be 1000, so factor becomes 100 and maxY becomes 100.
			if (((int)(Math.Ceiling(maxY/magnitude)*magnitude/factor)) == 1000) factor *= 10;
			maxY = ((int)(Math.Ceiling(maxY/magnitude)*magnitude/factor));
	
			// calculate steps
			int stepY = (int)(Math.Pow(10, Math.Floor(Math.Log10((maxY-minY)/10))+1)/2);
			if (stepY < 1) stepY = 1;
			if (((maxY-minY)/stepY) > 10) stepY *= 2;

			int minX = -firstIndex;
			int yy = -minY;

			System.Drawing.SizeF sf = FormUtils.ScaleFactor;
			int borderAdjust = (int)sf.Width;
			// Margins are scaled by the screen scale factor: 24 on the left for labels, 8 at the
			// top and 16 overall vertically.
			Rectangle region = new Rectangle(24 * borderAdjust, 8 * borderAdjust, width - 33 * borderAdjust, height - 16 * borderAdjust);
	
			// With zero width or a zero range the step would be infinite. It is forced to 0 so the
			// Convert calls below receive finite values.
			float wStep = (float)region.Width/(float)(pointCount-firstIndex);
			float hStep = (float)region.Height/(float)(maxY-minY);
			if (float.IsInfinity(wStep)) wStep = 0;
			if (float.IsInfinity(hStep)) hStep = 0;
			
			graphics.Clear(backColor);
			SolidBrush textBrush = new SolidBrush(foreColor);
			Pen gridPen = new Pen(gridColor);

			// This doubles the step when each label would get fewer than 18 unscaled pixels of
			// height. maxY/stepY is integer division.
			if (maxY > 0 && ((height/borderAdjust)/(maxY/stepY)) < 18) {
				stepY *= 2;
			}

			for (int j=minY; j<=maxY; j=j+stepY) {
				if (showGridY) {
					// When ShowGridY is set, a fainter line is also drawn half a step below each
					// labelled line.
					graphics.DrawLine(gridPen, region.X-3, Convert.ToInt32(region.Y+region.Height-((j-stepY/2+yy))*hStep), region.X+region.Width, Convert.ToInt32(region.Y+region.Height-((j-stepY/2+yy))*hStep));
					graphics.DrawLine(gridPen, region.X-3, Convert.ToInt32(region.Y+region.Height-((j+yy))*hStep), region.X+region.Width, Convert.ToInt32(region.Y+region.Height-((j+yy))*hStep));
				}
				string label = (Math.Abs(j)).ToString();
				graphics.DrawString(label, font, textBrush, 21*borderAdjust-graphics.MeasureString(label, font).Width, region.Y+region.Height-7*borderAdjust-(j+yy)*hStep);
			}
				
			if (showGridX) {
				for (int i=firstIndex; i<=pointCount; i=i+stepX) {
					graphics.DrawLine(gridPen, Convert.ToInt32(region.X+(i+minX)*wStep), region.Y, Convert.ToInt32(region.X+(i+minX)*wStep), region.Y+region.Height+3);
				}
			}
	
			if (barChart) {
				double[] cumulative = new double[pointCount];
				for (int i=0; i<values.Count; i++) {
					Pen p = new Pen(foreColor);
					// colors, seriesLabels and values are parallel lists, so index i refers to the
					// same series in each.
					SolidBrush s = new SolidBrush((Color)colors[i]);
					double[] series = (double[])values[i];
					for (int k2=0; k2<series.Length; k2++) {
						cumulative[k2] += series[k2];
						double cval = cumulative[k2];
						// Each bar is two thirds of a slot wide and centred on its point. Its top
						// is at the running total, so the series stack. Every segment after the
						// first is one pixel taller so it covers the outline of the segment
						// beneath it.
						graphics.FillRectangle(s, Convert.ToInt32(region.X+(k2+minX)*wStep-wStep/3), Convert.ToInt32(region.Y+region.Height-((cval/factor+yy))*hStep), Convert.ToInt32(wStep/1.5), Convert.ToInt32((series[k2]/factor+yy)*hStep)+(i > 0 ? 1 : 0));
						graphics.DrawRectangle(p, Convert.ToInt32(region.X+(k2+minX)*wStep-wStep/3), Convert.ToInt32(region.Y+region.Height-((cval/factor+yy))*hStep), Convert.ToInt32(wStep/1.5), Convert.ToInt32((series[k2]/factor+yy)*hStep)+(i > 0 ? 1 : 0));
					}
					p.Dispose();
					s.Dispose();
				}
				// erase base line
				using (Pen backPen = new Pen(backColor)) {
					graphics.DrawLine(backPen, region.X, region.Y+region.Height+1, region.X+region.Width, region.Y+region.Height+1);
				}
			}
			else {
				for (int i=0; i<values.Count; i++) {
				
					Pen p = new Pen((Color)colors[i]);
					double[] v;
					
					if (!showTrend) {
						v = (double[])values[i];
					}
					else {
						// When ShowTrend is set, each line shows its fitted trend instead of the
						// raw figures.
						v = (double[])trendValues[i];
					}
					
					for (int k2=0; k2<v.Length-1; k2++) {
						double x = v[k2];
						double y = v[k2+1];
						graphics.DrawLine(p, Convert.ToInt32(region.X+(k2+minX)*wStep), Convert.ToInt32(region.Y+region.Height-((x/factor+yy))*hStep), Convert.ToInt32(region.X+(k2+1+minX)*wStep), Convert.ToInt32(region.Y+region.Height-((y/factor+yy))*hStep));
						// A 4x4 marker is drawn at the start of every segment. The loop stops
						// before the last point, which gets its marker after the loop.
						graphics.DrawEllipse(p, Convert.ToInt32(region.X+(k2+minX)*wStep-2), Convert.ToInt32(region.Y+region.Height-((x/factor+yy))*hStep-2), 4, 4);
					}
						graphics.DrawEllipse(p, Convert.ToInt32(region.X+(v.Length-1+minX)*wStep-2), Convert.ToInt32(region.Y+region.Height-((v[v.Length-1]/factor+yy))*hStep-2), 4, 4);
					p.Dispose();
				}
			}
			
			Pen p2 = new Pen(foreColor);
			graphics.DrawLine(p2, region.X, region.Y+region.Height, region.X+region.Width, region.Y+region.Height);
			graphics.DrawLine(p2, region.X, region.Y+region.Height, region.X, region.Y);
			p2.Dispose();
			gridPen.Dispose();
			textBrush.Dispose();

			if (showTrend) {
				trendValues = null;
			}

			return bitmap;
		}

		public Bitmap Legend() {
			int legendHeight = 12*values.Count+1;
			// The legend is no taller than the chart bitmap minus 10, so many series overlap
			// rather than grow the image.
			if (legendHeight > (bitmap.Height-10)) {
				legendHeight = bitmap.Height-10;
			}
			// Rows are 12 pixels apart unless the height limit makes them tighter.
			// legendHeight/values.Count is integer division.
			float step = System.Math.Min(legendHeight/values.Count, 12);
			int width = 0;
			int k;
			for (k=0; k<seriesLabels.Count; k++) {
				width = (int)System.Math.Max(graphics.MeasureString(seriesLabels[k].ToString(), font).Width, width);
			}
			// This leaves 15 pixels before each label for the 10-pixel colour square and a gap.
			width += 15;
			Bitmap retVal = new Bitmap(width+10, legendHeight+10);
			Graphics tempG = Graphics.FromImage(retVal);
			tempG.Clear(backColor);
			Pen p = new Pen(foreColor);
			tempG.DrawRectangle(p, 0, 0, width+9, legendHeight+9);
			SolidBrush textBrush = new SolidBrush(foreColor);
			for (k=0; k<values.Count; k++) {
				SolidBrush colorSquare = new SolidBrush((Color)colors[k]);
				tempG.FillRectangle(colorSquare, 5, (int)(k*step)+5, 10, 10);
				tempG.DrawRectangle(p, 5, (int)(k*step)+5, 10, 10);
				tempG.DrawString(seriesLabels[k].ToString(), font, textBrush, 20, k*step-1+5);
				colorSquare.Dispose();
			}
			p.Dispose();
			textBrush.Dispose();
			tempG.Dispose();
			return retVal;
		}

		/// <summary>
		/// This is an ordinary least-squares fit against index 0..n-1, returned as fitted values at
		/// each index. It needs at least two points, or the x spread in the denominator is zero.
		/// </summary>
		double[] trend(double[] values) {
			double sumX = 0;
			double sumY = 0;
			double sumXY = 0;
			double sumXSq = 0;
			double sumYSq = 0;
			int count = values.Length;
			for (int i=0; i<count; i++) {
				double value = values[i];
				sumXY += (i*value);
				sumX += i;
				sumY += value;
				sumXSq += (i*i);
				sumYSq += (value*value);
			}
			double slope = (sumXY-(sumX*sumY/count))/(sumXSq-(sumX*sumX/count));
			double intercept = (sumY/count)-slope*(sumX/count);
			double[] retVal = new double[count];
			for (int i=0; i<count; i++) {
				retVal[i] = i*slope+intercept;
			}
			return retVal;
		}
				
		/// <summary>
		/// Each channel is one of 128, 144, … 240, so bar fills stay light and black outlines and
		/// text remain readable.
		/// </summary>
		Color anyLightColor() {
			return Color.FromArgb(random.Next(8)*16+128, random.Next(8)*16+128, random.Next(8)*16+128);
		}

		Color anyColor() {
			return Color.FromArgb(random.Next(256), random.Next(256), random.Next(256));
		}

		// Implement IDisposable.
	    // Do not make this method virtual.
	    // A derived class should not be able to override this method.
	    public void Dispose()
	    {
	        Dispose(true);
	        // Take yourself off the Finalization queue 
	        // to prevent finalization code for this object
	        // from executing a second time.
	        GC.SuppressFinalize(this);
	    }

	    // Dispose(bool disposing) executes in two distinct scenarios.
	    // If disposing equals true, the method has been called directly
	    // or indirectly by a user's code. Managed and unmanaged resources
	    // can be disposed.
	    // If disposing equals false, the method has been called by the 
	    // runtime from inside the finalizer and you should not reference 
	    // other objects. Only unmanaged resources can be disposed.
	    protected void Dispose(bool disposing)
	    {
	            // If disposing equals true, dispose all managed 
	            // and unmanaged resources.
	            if (disposing)
	            {
	                // Dispose managed resources.
					graphics.Dispose();
					bitmap.Dispose();
	            }
	    }

	    // Use C# destructor syntax for finalization code.
	    // This destructor will run only if the Dispose method 
	    // does not get called.
	    // It gives your base class the opportunity to finalize.
	    // Do not provide destructors in types derived from this class.
	    ~Chart()      
	    {
	        // Do not re-create Dispose clean-up code here.
	        // Calling Dispose(false) is optimal in terms of
	        // readability and maintainability.
	        Dispose(false);
	    }
	}
}
