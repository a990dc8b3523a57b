/*
 * Prints a DataGridView as a paged table under four heading lines. PrntData stores the data,
 * counts pages of 35 rows and attaches the page handler to the shared PrintDocument. The print
 * system then raises PrintPage once per page, and the handler advances pgNum, which decides the
 * rows DrawRects draws. Each page repeats the headings, column titles, a page counter and a
 * footer, all positioned in display units through DrawText.
 */
namespace Inventory
{
	using System;
	using System.Drawing;
	using System.Data.Odbc;
	using System.Windows.Forms;
	using System.Drawing.Printing;

	/// <summary>
	/// Summary description for PrntDocument.
	/// </summary>
	public class PrntDocument
	{
		private DataGridView dataGrid;
		private string[] data;
		private int pgCount;
		private int pgNum;
		private PrintDocument prntDoc = new PrintDocument();
		private Utilities u = new Utilities();
		private int yTotal = 0;

		public int PgCount
		{
			get
			{
				return pgCount;
			}
		}

		public PrintDocument PrintDoc
		{
			get
			{
				return prntDoc;
			}
		}

		public PrintDocument PrntData(string[] data, DataGridView dataGrid)
		{
			this.data = data;
			this.dataGrid = dataGrid;
			prntDoc.PrintPage += new PrintPageEventHandler(prntDoc_PrintPage);
			pgNum = 1;
			// Page count is the row count divided by 35 and rounded up, with a minimum of 1: 70
			// rows give 2 pages, 71 give 3 and 0 give 1.
			pgCount = dataGrid.RowCount / 35;
			if (dataGrid.RowCount % 35 > 0)
				pgCount++;
			if (pgCount == 0)
				pgCount = 1;
			return prntDoc;
		}

		private void prntDoc_PrintPage(object sender, PrintPageEventArgs e)
		{
			// Resetting pgNum after the last page lets the same document be printed again starting
			// from page 1.
			if(pgNum > pgCount)
				pgNum = 1;

			Draw(e.Graphics);

			if(pgNum < pgCount)
			{
				e.HasMorePages = true;
			}
			else
			{
				e.HasMorePages = false;
			}
			pgNum++;
		}

		#region DrawPage

		private void Draw(Graphics g)
		{
			Brush b = Brushes.Black;
			Rectangle[] r = new Rectangle[4];
			StringFormat f = new StringFormat();

			// The heading lines are 20 units apart starting at y 45, and data must hold at least
			// four strings.
			r[0] = new Rectangle(50, 45, 750, 20);
			r[1] = new Rectangle(50, 65, 750, 20);
			r[2] = new Rectangle(50, 85, 750, 20);
			r[3] = new Rectangle(50, 105, 350, 20);
			f.Alignment = StringAlignment.Near;
			DrawText(g, data[0], new Font("Tahoma", 10), b, r[0], f);
			DrawText(g, data[1], new Font("Tahoma", 10), b, r[1], f);
			DrawText(g, data[2], new Font("Tahoma", 10), b, r[2], f);
			f.Alignment = StringAlignment.Near;
			DrawText(g, data[3], new Font("Tahoma", 10), b, r[3], f);
			DrawText(g, pgNum.ToString() + " of " + pgCount.ToString(), new Font("Tahoma", 10), Brushes.Blue, new RectangleF(405, 1050, 0, 0), null);
			DrawText(g, "Dradarix Solutions", new Font("Tahoma", 8), Brushes.LightGray, new RectangleF(50, 1075, 0, 0), null);
			DrawText(g, "Printed: " + DateTime.Now.ToString(), new Font("Tahoma", 8), Brushes.LightGray, new RectangleF(650, 1075, 0, 0), null);
			DrawRects(ref g);
		}

		private void DrawRects(ref Graphics g)
		{
			// Column widths are indexed by grid column number, so the grid may have at most five
			// columns.
			int[] width = new int[5] {110, 265, 70, 300, 155};
			string str = string.Empty;
			StringFormat f = new StringFormat();
			Pen p = new Pen(Color.LightGray);
			Brush brBlack = Brushes.Black;
			Font fText = new Font("Tahoma", 10);
			Rectangle rect = new Rectangle();

			RectangleF rf = new RectangleF();

			int x = 50;
			int y = 125;

			// pU is the first grid row on this page and pL the number of rows drawn; with 80 rows,
			// page 3 gives pU 70 and pL 10.
			int pU = (pgNum - 1) * 35;
			int pL = 0;

			if (dataGrid.RowCount - pU > 35)
				pL = 35;
			else
				pL = dataGrid.RowCount - pU;
			// Pass j 0 draws the column titles, and passes 1 to pL draw grid row pU + j - 1, each
			// 25 units below the last, starting at y 125.
			for (int j = 0; j < pL + 1; j++)
			{
				for (int i = 0; i < dataGrid.ColumnCount; i++)
				{
					rect = new Rectangle(x, y, width[i], 25);
					rf = rect;
					// Text sits 3 units below the top border of its cell.
					rf.Y += 3;

					g.DrawRectangle(p, rect);

					if (j == 0)
					{
						f.Alignment = StringAlignment.Center;
						DrawText(g, dataGrid.Columns[i].HeaderText, fText, Brushes.Blue, rf, f);
					}	
					else
					{
						if (dataGrid.RowCount < (pU + (j - 1)))
							return;

						// The second column is left-aligned with a leading space, and every other
						// column is right-aligned.
						if (i == 1)
						{
							f.Alignment = StringAlignment.Near;
							str = " " + Convert.ToString(dataGrid[i, pU + (j - 1)].Value);
						}
						else
						{
							str = Convert.ToString(dataGrid[i, pU + (j - 1)].Value);
							f.Alignment = StringAlignment.Far;
						}
						
						DrawText(g, str, fText, brBlack, rf, f);
					}
					x = x + width[i];
				}
				x = 50;
				y = y + 25;
				yTotal = y;
			}
		}

		/// <summary>
		/// Draws text at a layout rectangle given in display units (1/100 inch on a printer); an
		/// empty size draws from its corner unbounded, as a point does. It is handed on in points,
		/// because Mono's printing places and clips text in points whatever the page unit; on
		/// Windows both give the same page.
		/// </summary>
		private void DrawText(Graphics g, string s, Font font, Brush b, RectangleF r, StringFormat f)
		{
			GraphicsUnit unit = g.PageUnit;
			g.PageUnit = GraphicsUnit.Point;
			g.DrawString(s, font, b, new RectangleF(r.X * 0.72f, r.Y * 0.72f, r.Width * 0.72f, r.Height * 0.72f), f);
			g.PageUnit = unit;
		}
		#endregion
	}
}
