/*
 * Builds one MigraDoc document for a calculation report and saves it as a PDF. The constructor
 * sets the Normal font and three heading styles and adds a first A4 portrait section. Every later
 * write goes to whatever section is last, so a caller that adds its own section, as Variant does,
 * redirects WriteHeader, WriteLn and Write there. WriteHeader always opens a new paragraph, and
 * WriteLn either continues a Normal paragraph with a line break or opens one. Write and
 * WriteToCell turn ^[...] and _[...] markers into superscript and subscript runs, and Save renders
 * everything written so far in one pass.
 */
using System;
using System.Linq;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.Rendering;
using PdfSharpCore.Pdf;
using MigraDocCore.DocumentObjectModel.Tables;

namespace Mech
{
    public class OutPDF
    {
        /// <summary>
        /// Public so callers can add sections and tables directly; the write methods all act on its
        /// last section.
        /// </summary>
        public Document document;

        public OutPDF()
        {

        document = new Document();

        // Styles are looked up by MigraDoc's built-in names, and paragraphs later pick them by the
        // same strings in WriteHeader and WriteLn.
        Style style = document.Styles["Normal"];
        style.Font.Name = "Times New Roman";
        Style style1 = document.Styles["Heading1"];

        style1.Font.Size = 12;
        style1.Font.Bold = true;
        style1.Font.Color = Colors.DarkBlue;
        style1.ParagraphFormat.PageBreakBefore = false;
        style1.ParagraphFormat.SpaceBefore = 12;
        style1.ParagraphFormat.SpaceAfter = 0;

        Style style2 = document.Styles["Heading2"];
        style2.Font.Size = 10;
        style2.Font.Bold = true;
        style2.Font.Color = Colors.Red;
        style2.ParagraphFormat.PageBreakBefore = false;
        style2.ParagraphFormat.SpaceBefore = 12;
        style2.ParagraphFormat.SpaceAfter = 0;

        Style style3 = document.Styles["Heading3"];
        style3.Font.Size = 10;
        style3.Font.Bold = true;
        style3.Font.Color = Colors.Black;
        style3.Font.Italic = true;
        style3.ParagraphFormat.SpaceBefore = 6;
        style3.ParagraphFormat.SpaceAfter = 0;




        // Cloned, so the margins set below change a copy that is then given to the first section,
        // and the document's default setup itself is not changed.
        PageSetup pageSetup = document.DefaultPageSetup.Clone();



        // Page size
        pageSetup.LeftMargin = Unit.FromMillimeter(20);
        pageSetup.RightMargin = Unit.FromMillimeter(8);
        pageSetup.TopMargin = Unit.FromMillimeter(8);
        pageSetup.BottomMargin = Unit.FromMillimeter(8);
        pageSetup.SectionStart = MigraDocCore.DocumentObjectModel.BreakType.BreakNextPage;
        pageSetup.PageFormat = PageFormat.A4;

        // Page orientation.
        pageSetup.Orientation = MigraDocCore.DocumentObjectModel.Orientation.Portrait;


        // The section exists before any writing. WriteLn and Write read LastSection.LastParagraph,
        // and start the section's first paragraph when it has none.
        document.AddSection().PageSetup = pageSetup;

        }


        public void Save(string filename)
        {

           // The true argument selects Unicode text encoding in the renderer. RenderDocument lays
           // out the whole document, so text added after this call reaches a file only if Save
           // runs again.
           PdfDocumentRenderer pdfRenderer = new PdfDocumentRenderer(true);
            pdfRenderer.Document = document;

            pdfRenderer.RenderDocument();
            pdfRenderer.PdfDocument.Save(filename);
             
        }

        /// <summary>
        /// Each call opens its own paragraph, so the next WriteLn sees a heading style and starts a
        /// fresh Normal paragraph instead of appending to the heading. Levels 1 to 3 pick Heading1
        /// to Heading3, and any other level, such as 0 or 5, falls back to Heading3.
        /// </summary>
        public void WriteHeader(string txt, int level)
        {
            Paragraph p = document.LastSection.AddParagraph();

            switch (level)
            {
                case 1:
                    /// Title
                    p.Style = "Heading1";
                    break;
                case 2:
                    /// Title
                    p.Style = "Heading2";
                    break;
                case 3:
                    /// Title
                    p.Style = "Heading3";
                    break;
                default:
                    /// Title
                    p.Style = "Heading3";
                    break;

            }
            
            p.AddText(txt);
        }

        /// <summary>
        /// The last section's last paragraph, or null. MigraDoc's own getter throws on a section
        /// that holds nothing yet.
        /// </summary>
        private Paragraph LastParagraph => document.LastSection.Elements.Count > 0 ? document.LastSection.LastParagraph : null;

        /// <summary>
        /// Consecutive calls share one Normal paragraph, separated by line breaks: after a header,
        /// WriteLn("a") opens a paragraph and WriteLn("b") adds a break and "b" to it. A null last
        /// paragraph, or one with another style, gets a new Normal paragraph, which Write then
        /// fills because it is now the last one.
        /// </summary>
        public void WriteLn(string txt)
        {
            Paragraph p = LastParagraph;

            if (p != null && p.Style == "Normal")
            {
                p.AddLineBreak();
            }
            else
            {
                document.LastSection.AddParagraph().Style = "Normal";
            }

            Write(txt);  
        }



        /// <summary>
        /// Appends to the current last paragraph without a break, and creates a paragraph only when
        /// the section holds nothing.
        /// </summary>
        public void Write(string txt)
        {
            Paragraph p = LastParagraph ?? document.LastSection.AddParagraph();
            

            if (!(txt.Contains("^[") || txt.Contains("_[")))
            {
                p.AddText(txt);
                return;
            }

            
            // Each pass takes whichever marker comes first, sends the text before it as plain text
            // and its content up to the next ] as a sub- or superscript run, then keeps only the
            // rest. Tracing "T_[max]\nσ_[max]" gives plain "T", subscript "max", plain "\nσ",
            // subscript "max", and an empty remainder.
            while ((txt.Contains("^[") || txt.Contains("_[")) && txt.Contains("]"))
            {
                int iup = txt.IndexOf("^[");
                int ilow = txt.IndexOf("_[");

                string s = string.Empty;

                if (iup == -1)
                {
                    s = "_[";
                }
                else if (ilow == -1)
                {
                    s = "^[";
                }
                else if (iup < ilow)
                {
                    s = "^[";
                }
                else
                {
                    s = "_[";
                }

                int i1 = txt.IndexOf(s);
                int i2 = txt.IndexOf("]", i1);
                // A marker that is never closed stays plain text.
                if (i2 == -1) break;
                // i1 + 2 skips the two-character marker. Content ends at the first ], so markers
                // do not nest: "a_[b^[c]]" gives subscript "b^[c" followed by a plain "]", and
                // "x_[]" adds an empty run.
                string v = txt.Substring(i1 + 2, i2 - i1 - 2); /// выделили число в индексе

                string first = txt.Substring(0, i1);
                p.AddText(first);


                FormattedText ft = p.AddFormattedText(v);
                if (s == "^[")
                {
                    ft.Superscript = true;
                }
                else
                {
                    ft.Subscript = true;
                }
                txt = txt.Substring(i2+1);
                


            }

            // Whatever follows the last closed marker, or the whole rest after an unclosed one,
            // goes out as plain text.
            p.AddText(txt);
        }
    
    /// <summary>
    /// Same marker parsing as Write, but always into a new paragraph of the given cell, so it
    /// neither reads nor changes the document's last section.
    /// </summary>
    public void WriteToCell(MigraDocCore.DocumentObjectModel.Tables.Cell cell, string txt)
        {
            Paragraph p = cell.AddParagraph();

            if (!(txt.Contains("^[") || txt.Contains("_[")))
            {
                p.AddText(txt);
                return;
            }


            while ((txt.Contains("^[") || txt.Contains("_[")) && txt.Contains("]"))
            {
                int iup = txt.IndexOf("^[");
                int ilow = txt.IndexOf("_[");

                string s = string.Empty;

                if (iup == -1)
                {
                    s = "_[";
                }
                else if (ilow == -1)
                {
                    s = "^[";
                }
                else if (iup < ilow)
                {
                    s = "^[";
                }
                else
                {
                    s = "_[";
                }

                int i1 = txt.IndexOf(s);
                int i2 = txt.IndexOf("]", i1);
                // A marker that is never closed stays plain text.
                if (i2 == -1) break;
                string v = txt.Substring(i1 + 2, i2 - i1 - 2); /// выделили число в индексе

                string first = txt.Substring(0, i1);
                p.AddText(first);


                FormattedText ft = p.AddFormattedText(v);
                if (s == "^[")
                {
                    ft.Superscript = true;
                }
                else
                {
                    ft.Subscript = true;
                }
                txt = txt.Substring(i2 + 1);



            }

            p.AddText(txt);
        }


    }
}
