/*
 * Lays out an upper-cased string for a bitmap font on a fixed 8-column grid, giving each character
 * a grid cell and an x offset. The cell and offset lists are rebuilt only when the text has
 * changed since the last Update. An optional countdown sets the delete flag.
 */
using System;
using System.Collections.Generic;
using SdlDotNet;

namespace Shmup
{
    class Text
    {
        #region Variables
        public int X = 0;
        public int Y = 0;
        public string text = "";
        public List<int> row = new List<int>();
        public List<int> column = new List<int>();
        public List<int> TX = new List<int>();
        string oldtext = "";
        int active = 0;
        #endregion
        public bool delete = false;
        public Text(string thetext, int x, int y, int Active)
        {
            text = thetext.ToUpper();
            if (x < 0) x = 0;
            // Clamps x so the string, at 8 pixels per character, fits within 240.
            if (x > 240 - thetext.Length * 8) x = 240 - thetext.Length * 8;
            X = x;
            Y = y;
            active = Active;
            Update();
            oldtext = text;
        }
        public void Update()
        {
            text = text.ToUpper();
            if (oldtext != text)
            {
                row.Clear();
                column.Clear();
                TX.Clear();
                for (int i = 0; i < text.Length; i++) 
				{
					int c = 0;
					int r = 0;
					// Characters 33 to 96 map to indexes 0 to 63. The loop yields column j mod 8
					// and row j / 8; for example, 'A' (65) gives 32, which is row 4, column 0. Any
					// other character, including space, uses cell 7,7.
					int j = char.ConvertToUtf32(text[i].ToString(), 0) - 33;
					int count = 0;
					if (j < 0 || j > 63) {
						c = 7;
						r = 7;
					}
					else while (count < j && count < 63) {
						if (++c >= 8) {
							r++;
							c = 0;
						}
						count++;
					}
					row.Add(r);
					column.Add(c);
					TX.Add(i * 8);
                }
                oldtext = text;
            }
            // An active value of 0 or below never expires. A value N above 1 sets delete on Update
            // N-1, counting the constructor's call, so both 1 and 2 set delete during
            // construction.
            if (active > 1)
                active--;
            if (active == 1)
                delete = true;
        }
    }
}
