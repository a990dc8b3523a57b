/*
 * Prints a tabular report through System.Drawing.Printing. The caller passes header lines, a flat
 * row-major body whose first columns entries are the column headings, footer text, the column
 * count and a report code. PrntDocument stores these, hooks PrintPage, counts pages and returns
 * the framework document to print. Each PrintPage call advances pgNum and then draws the header,
 * that page's slice of body rows under repeated headings, the footer on the last page, and a page
 * number. The report code picks column widths, some alignments and positions, and code 9 prints
 * landscape with fewer rows.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace Lanrovo {
	public class PrintDocument {
		private Utility u = new Utility();

		private System.Drawing.Printing.PrintDocument prntDoc = new System.Drawing.Printing.PrintDocument();
		/// <summary>
		/// Entries 0 to 3 are always drawn; entries 4 and 5 are drawn only when entry 4 is
		/// non-empty.
		/// </summary>
		private string[] header = null;
		private string[] body = null;
		private string[] footer = null;
		
		private int columns = 0;
		
		private Brush brush = Brushes.Black;
		private Font font = new Font("Verdana", 8);
		private StringFormat sf = new StringFormat();
		private int pgCount = 0;
		/// <summary>
		/// Incremented before drawing, so while a page is drawn pgNum is one more than that page's
		/// number, hence pgNum-1 in the body and footer.
		/// </summary>
		private int pgNum = 0;
		private int y = 0;
		
		private int report = 0;
		public bool isItemList = false;
		
		/// <summary>
		/// Data rows per page, not counting the heading row; lowered to 29 for landscape report 9.
		/// </summary>
		private int rowLimit = 39;	//default 39

		/// <summary>
		/// Rows spanned on the current page, set by PrintBody and read by PrintFooter to place the
		/// footer under the table.
		/// </summary>
		private int remRow = 0;
		
		public System.Drawing.Printing.PrintDocument PrntDocument(String[] header, String[] body, string[] footer, int columns, int report) {
			this.header = header;
			this.columns = columns;
			this.body = body;
			this.footer = footer;
			this.report = report;

			prntDoc.PrintPage  += new PrintPageEventHandler(prntDoc_PrintPage);

			if (this.report == 9) {
				prntDoc.DefaultPageSettings.Landscape = true;
				rowLimit = 29;
			}

			//compute no of pages to be printed
			pgNum =1;
			// Data rows are body.Length / columns minus the heading row. With 4 columns and 344
			// entries there are 85 rows: 85 / 39 is 2 with 7 left over, so 3 pages. No data rows
			// gives 0, raised to 1 so the headings still print.
			pgCount = ((this.body.Length / this.columns)-1)/rowLimit;
			if (((this.body.Length / this.columns)-1) % rowLimit > 0)
				pgCount++;
			if (pgCount == 0) pgCount = 1;

			return prntDoc;
		}

		/// <summary>
		/// Once pgNum has passed pgCount it restarts at 1, so printing the same document again
		/// begins at page one; HasMorePages stays true until the last page.
		/// </summary>
		private void prntDoc_PrintPage(object sender, PrintPageEventArgs e) {
			//if no more pages to be printed set cooresponding variables
			if (pgNum > pgCount)
				pgNum = 1;
			
			if (pgNum < pgCount) 
				e.HasMorePages = true;
			else
				e.HasMorePages = false;

			pgNum++;

			Draw(e.Graphics);
		}

		private void Draw(Graphics g) {
			PrintHeader(ref g);
			PrintBody(ref g);
			PrintFooter(ref g);
		}

		private void PrintHeader(ref Graphics g) {
			sf.Alignment = StringAlignment.Center;

			y = 50;
			// Coordinates are in display units of 1/100 inch; 847 spans a portrait page and 1060 a
			// landscape one.
			Rectangle rectangle = new Rectangle(1, y, 847, 32);
			if (report == 9)
				rectangle = new Rectangle(1, y, 1060, 32);
			using (Font title = new Font("Verdana", 20))
				DrawText(g, header[0], title, Brushes.Blue, rectangle, sf);

			rectangle = new Rectangle(1, y+35, 847, 20);
			if (report == 9)
				rectangle = new Rectangle(1, y+35, 1060, 32);
			using (Font subtitle = new Font("Verdana", 12))
				DrawText(g, header[1], subtitle, brush, rectangle, sf);

			y += 60;

			sf.Alignment = StringAlignment.Near;
			rectangle = new Rectangle(50, y, 310, 17);
			DrawText(g, header[2], font, brush, rectangle, sf);
			rectangle = new Rectangle(50, y+17, 310, 17);
			DrawText(g, header[3], font, brush, rectangle, sf);

			//date
			if (header[4].Length > 0) {
				// header[4] is drawn right-aligned on the second header line with header[5] to its
				// left, both placed further right for landscape report 9.
				sf.Alignment = StringAlignment.Far;
				if (report == 7)
					rectangle = new Rectangle(587, y+17, 155, 17);
				else
					rectangle = new Rectangle(660, y+17, 155, 17);
				if (report == 9)
					rectangle = new Rectangle(890, y+17, 155, 17);
				DrawText(g, header[4], font, brush, rectangle, sf);
				
				rectangle = new Rectangle(505, y+17, 155, 17);
				if (report == 9)
					rectangle = new Rectangle(735, y+17, 155, 17);
				DrawText(g, header[5], font, brush, rectangle, sf);
			}
		}

		private void PrintBody(ref Graphics g) {
			int[] w = null;
			// w must hold at least one width per column; the table starts at x 35.
			switch (report) {
				case 0: //shipping reports
					w = new int[] {270,270,250};
					break;
				case 1:	//sales report
					w = new int[] {80,240,90,110,90, 90,90};
					break;
				case 2: //purchases report
					w = new int[] {170,340,140,140};
					break;
				case 3: //collectibles
					w = new int[] {90,210,210,210};
					break;
				case 4: //payables
					w = new int[] {90,170,210,210,110};
					break;
				case 5: //inventory report
					w = new int[] {270,170,170,170,120};
					break;
				case 6: //salepurchases report
					w = new int[] {140,170,310,170};
					break;
				case 7: //collectibles (all)
					w = new int[] {90,210,210,210};
					break;
				case 8: //all transactions
					w = new int[] {80,155,105,290,155};
					break;
				case 9: //item list
					w = new int[] {140,125,90,100,100,100,100,100,100,90};
					break;
				case 10: //stocks transfer
					w = new int[] {160,160,160,160,140};
					break;
			}

			y = 142;
			int x = 35;
			int count = 0;
			Rectangle rectangle=new Rectangle();

			//table headers
			for (int i=0;i<columns;i++) {
				rectangle = new Rectangle(x, y, w[i], 20);
				sf.Alignment = StringAlignment.Center;
				g.DrawRectangle(Pens.Gray, rectangle);
				DrawText(g, body[count], font, brush, rectangle, sf);
				count++;
				x = x + w[i];
			}

			//table contents
			int a = ((pgNum-1)*rowLimit)-rowLimit;
			// Row indices count the heading row as 0. On page one (pgNum 2) a is 0 and t becomes
			// 40, or the full row count when there is only one page. On page two (pgNum 3) a
			// starts at 39, t becomes 79 and a is bumped to 40, so body rows 40 to 78 are drawn,
			// the first at dy 20 just below the headings.
			int t = ((rowLimit)*(pgNum-1));
			
			if (pgCount == pgNum-1)
				t = (body.Length/columns)-1;

			if (t > (body.Length/columns))
				t = (body.Length/columns)-1;
			t++;

			if (pgNum-1 > 1)
				a++;

			count = a * columns;

			x = 35;
			int dy=0;
			remRow = t - a;

			//print the rest of the page
			for (;a<t;a++) {
				dy = (a-((pgNum-2)*rowLimit))*20;
				for (int i=0;i<columns;i++) {
					rectangle = new Rectangle(x, y+dy, w[i], 20);
					// Cells are right-aligned by default; the checks below run in order, and the
					// last one matching the column and report wins.
					sf.Alignment = StringAlignment.Far;
					if (i==1 & a>0 & report==2)
						sf.Alignment = StringAlignment.Near;
					if (i==1 & a>0 & report==1)
						sf.Alignment = StringAlignment.Near;
					if (i==1 & isItemList)
						sf.Alignment = StringAlignment.Near;
					if (i==1 & report==9)
						sf.Alignment = StringAlignment.Near;
					if (i==2 & report==9)
						sf.Alignment = StringAlignment.Center;
					if (i==2 & a>0 & report==3)
						sf.Alignment = StringAlignment.Near;
					if (i==2 & isItemList)
						sf.Alignment = StringAlignment.Center;
					if (i==2 & a>0 & report==6)
						sf.Alignment = StringAlignment.Near;
					if (i==0 & report==7)
						sf.Alignment = StringAlignment.Center;
					if ((i==1 | i==2) & report==8)
						sf.Alignment = StringAlignment.Far;
					if ((i==3 | i==4) & report==8)
						sf.Alignment = StringAlignment.Near;
					if (report == 10)
						sf.Alignment = StringAlignment.Near;
					if ((i==0 | i==4) & report==10)
						sf.Alignment = StringAlignment.Far;

					// Skips the first columns entries, the headings already drawn above; this only
					// comes up on page one, where count starts at 0.
					if (count > columns-1)
						DrawText(g, body[count], font, brush, rectangle, sf);
					count++;
					x = x + w[i];
				}
				x = 35;
			}
		}

		/// <summary>
		/// Draws text in a layout rectangle given in display units (1/100 inch on a printer). The
		/// rectangle is handed on in points, because Mono's printing places and clips text in points
		/// whatever the page unit; on Windows both give the same page.
		/// </summary>
		private void DrawText(Graphics g, string s, Font f, Brush b, RectangleF r, StringFormat format) {
			GraphicsUnit unit = g.PageUnit;
			g.PageUnit = GraphicsUnit.Point;
			// 0.72 turns 1/100 inch into points, since a point is 1/72 inch.
			g.DrawString(s, f, b, new RectangleF(r.X * 0.72f, r.Y * 0.72f, r.Width * 0.72f, r.Height * 0.72f), format);
			// Restoring the unit keeps later calls such as DrawRectangle in display units.
			g.PageUnit = unit;
		}

		private void PrintFooter(ref Graphics g) {
			if (pgNum-1 == pgCount) {
				// Rows are 20 units high, so the footer follows the last drawn row; reports 0 and
				// 2 move it up 30.
				y = (remRow*20) + 180;
				sf.Alignment = StringAlignment.Near;

				if (report == 0 || report == 2)
					y -= 30;

				Rectangle rectangle = new Rectangle(50, y, 700, 60);
				DrawText(g, footer[0], font, brush, rectangle, sf);
			}

			// The page number sits near the bottom, at y 1040 in portrait and 820 in landscape.
			Rectangle rectangle2 = new Rectangle(240, 1040, 370, 20);
			if (report == 9)
				rectangle2 = new Rectangle(240, 820, 600, 20);
			sf.Alignment = StringAlignment.Center;
			DrawText(g, "Page " + Convert.ToString(pgNum-1)+" of " + Convert.ToString(pgCount), font, Brushes.Blue, rectangle2, sf);
		}
	}
}
