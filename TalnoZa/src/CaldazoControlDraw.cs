// CaldazoControlDraw.cs  - class originally to draw shadows on controls etc.
//
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TalnoZa
{
	public enum SelectionStates{Normal,Over,Pressed};
    

	public class CaldazoControlDraw
	{

		/// <summary>
		/// Stacks seven translucent fills of one color, each one pixel smaller on every side than
		/// the last, so overlapping layers make the centre darkest.
		/// </summary>
		public static void DrawShadow(Graphics g, Rectangle rect,Color color)
		{
			Rectangle myrect = rect;
			
			int nAlpha = 20;

			Color myColor;

			// Alpha climbs 20, 30, up to 80 over the seven passes while the rectangle shrinks.
			for(int i = 0; i < 7; i++)
			{
				myColor = Color.FromArgb(nAlpha, color);
				using (SolidBrush brush = new SolidBrush(myColor))
					g.FillRectangle(brush, myrect);
				nAlpha += 10;
				if(nAlpha > 255) nAlpha = 255;
				// Inflate(-1,-1) moves each edge in by one pixel, so a 100-wide rectangle becomes
				// 98 wide.
				myrect.Inflate(-1,-1);
			}
		}

		/// <summary>
		/// Fills rect with a vertical gradient chosen by selState, then outlines it in a border
		/// color that also depends on the state.
		/// </summary>
		public static void DrawSelection(Graphics g, Rectangle rect, SelectionStates selState)
		{
			
			// The two end colors given here are replaced once InterpolationColors is set below.
			LinearGradientBrush mygBrush = new LinearGradientBrush(rect,Color.AliceBlue,Color.DeepSkyBlue, LinearGradientMode.Vertical);

			ColorBlend cb = null;
			Color thebCol = Color.LightSteelBlue;

			switch(selState)
			{
				case SelectionStates.Normal:

					cb = new ColorBlend(3);
					cb.Colors = new Color[] {Color.LightSteelBlue,Color.AliceBlue,Color.White};
					cb.Positions= new float[] {0,0.5f,1.0f};
					thebCol = Color.Silver;
					break;

				case SelectionStates.Over:

					cb = new ColorBlend(3);
					// Over uses colors at alpha 30, so the hover gradient only tints what is
					// already drawn underneath.
					cb.Colors = new Color[]{Color.FromArgb(30,Color.White), Color.FromArgb(30,Color.AliceBlue),Color.FromArgb(30, Color.LightSteelBlue)};
					cb.Positions = new float[] {0,.4f,1f};
					thebCol = Color.LightGray;
					break;

				case SelectionStates.Pressed:

					cb = new ColorBlend(2);
					cb.Colors= new Color[] {Color.SteelBlue,Color.AliceBlue,Color.White};
					cb.Positions = new float[]{0,.7f,1.0f};
					thebCol = Color.LightSteelBlue;
					break;
			}

			mygBrush.InterpolationColors = cb;

			g.FillRectangle(mygBrush,rect);
			mygBrush.Dispose();

			using (Pen border = new Pen(thebCol))
				g.DrawRectangle(border,rect);
		}


	}
}
