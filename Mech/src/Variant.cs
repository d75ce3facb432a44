/*
 * Holds the feeders, branches and fittings of one design variant, and writes a landscape table of
 * the suspended conductors into an OutPDF report. WriteTableOfWires adds a new section and puts a
 * header and an empty line into it through the OutPDF write methods, which target the last
 * section. It then builds a table of two label columns plus one data column per feeder conductor
 * and per branch. Row labels are placed at fixed indexes, and a column-filling pass converts each
 * conductor's stored values into the units named in those labels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace Mech
{
    public class Variant
    {

        /// <summary>
        /// Each feeder contributes one table column per entry in its Conductors list.
        /// </summary>
        public List<Feeder> Feeders { get; set; }
        public List<Branch> Branches { get; set; }

        public ObservableCollection<Fitting> Fittings { get; set; }

     
        /// Конструктор
        public Variant(List<Feeder> feeders, List<Branch> branches, ObservableCollection<Fitting> fittings)
        {
           Feeders = feeders;
           Branches = branches;
           Fittings = fittings;

        }

        /// <summary>
        /// The section added here becomes the document's last one, so anything written through pdf
        /// afterwards also lands in this landscape section.
        /// </summary>
        public void WriteTableOfWires(LineEnvironment env, OutPDF pdf)
        {
            // Added before WriteHeader and WriteLn so both write into this section, ahead of the
            // table added below.
            MigraDocCore.DocumentObjectModel.Section section = pdf.document.AddSection();

            section.PageSetup.Orientation = Orientation.Landscape;


            // Count is the number of main-line columns and Count_br the number of branch columns.
            // Their sum, All_Count, sets how many data columns the table gets.
            int Count = 0;
            foreach (Feeder f in Feeders)
            {
                Count += f.Conductors.Count;
            }

            int Count_br = Branches.Count;

            int All_Count = Count + Count_br;


            pdf.WriteHeader("Характеристики подвешиваемых проводников",2);
            pdf.WriteLn("");


            MigraDocCore.DocumentObjectModel.Tables.Table table = section.AddTable();
            table.Borders.Style = BorderStyle.Single;

            table.AddColumn(Unit.FromMillimeter(75));
            table.AddColumn(Unit.FromMillimeter(20));

            // The 269 mm total minus the two label columns (75 and 20 mm) leaves 174 mm shared
            // equally; with four conductors and two branches, each data column is 29 mm.
            Unit colWidth = (Unit)((Unit.FromMillimeter(269) - table.Columns[0].Width - table.Columns[1].Width) / All_Count);

            for (int i = 0; i < All_Count; i ++)
            {
                table.AddColumn(colWidth);
            }

            // Row 0 plus the 25 rows added below gives indexes 0 to 25, which the fixed row
            // numbers used later rely on. Row 0 carries only the merged group titles, and rows 9,
            // 17 and 22 receive no text and sit between the groups.
            Row row1 = new Row();
            table.Rows.Add(row1);

            for (int ii = 0; ii < 25; ii++)
            {
                Row row = table.AddRow();
            }

            table.Rows[1].Cells[0].AddParagraph("Марка");
            table.Rows[2].Cells[0].AddParagraph("Диаметр с изоляцией, мм");
            table.Rows[2].Cells[1].AddParagraph("d");
            table.Rows[3].Cells[0].AddParagraph("Масса, кг/км");
            table.Rows[3].Cells[1].AddParagraph("m");
            table.Rows[4].Cells[0].AddParagraph("Суммарное сечение несущих жил, мм²");
            table.Rows[4].Cells[1].AddParagraph("S");
            table.Rows[5].Cells[0].AddParagraph("Модуль упругости (ПУЭ, табл.2.5.8), Н/мм²");
            table.Rows[5].Cells[1].AddParagraph("E");
            table.Rows[6].Cells[0].AddParagraph("Температурный к-т линейного удлиннения (ПУЭ 2.5.84, табл.2.5.8), 1/°C");
            table.Rows[6].Cells[1].AddParagraph("α");
            table.Rows[7].Cells[0].AddParagraph("Коэффициент лобового сопротивления без гололеда (ПУЭ 2.5.52)");
            // The subscript is added here as formatted text directly, while rows 11 to 16 get the
            // same effect through WriteToCell's _[...] markers.
            table.Rows[7].Cells[1].AddParagraph("C").AddFormattedText("x").Subscript = true;
            table.Rows[8].Cells[0].AddParagraph("Коэффициент лобового сопротивления для проводов и тросов покрытых гололедом (ПУЭ 2.5.52)");
            table.Rows[8].Cells[1].AddParagraph("C").AddFormattedText("xг").Subscript = true;

            table.Rows[10].Cells[0].AddParagraph("Допустимые тяжения, кН, и напряжения, Н/мм²:").Format.Font.Bold = true;
            pdf.WriteToCell(table.Rows[11].Cells[0], "При наибольшей нагрузке и низшей температуре");
            // Each symbol cell has two lines, tension then stress, matching the two values per
            // data cell in the same row.
            pdf.WriteToCell(table.Rows[11].Cells[1], "T_[max]\nσ_[max]");

            pdf.WriteToCell(table.Rows[12].Cells[0], "При среднегодовой температуре (ПУЭ 2.5.83, табл. 2.5.7)");
            pdf.WriteToCell(table.Rows[12].Cells[1], "T_[max_сг]\nσ_[max_сг]");

            pdf.WriteToCell(table.Rows[13].Cells[0], "При среднегодовой температуре, при котором не требуется защита от вибрации (ПУЭ 2.5.85, табл. 2.5.10)");
            pdf.WriteToCell(table.Rows[13].Cells[1], "T_[max_сг_вибр]\nσ_[max_сг_вибр]");

            pdf.WriteToCell(table.Rows[14].Cells[0], "Лимит, заданный проектировщиком");
            pdf.WriteToCell(table.Rows[14].Cells[1], "T_[н]\nσ_[н]");

            pdf.WriteToCell(table.Rows[15].Cells[0], "Итоговое допустимое тяжение в режимах наибольшей нагрузки и низшей температуры,\nmin(T_[max], T_[н])");
            pdf.WriteToCell(table.Rows[15].Cells[1], "T_[p_доп]\nσ_[p_доп]");

            pdf.WriteToCell(table.Rows[16].Cells[0], "Итоговое допустимое тяжение в режиме среднегодовой температуры,\nmin(T_[max_сг], T_[max_сг_вибр], T_[н])");
            pdf.WriteToCell(table.Rows[16].Cells[1], "T_[сг_доп]\nσ_[сг_доп]");

            table.Rows[18].Cells[0].AddParagraph("Высота подвески на опоре, м");
            table.Rows[18].Cells[1].AddParagraph("h");

            table.Rows[19].Cells[0].AddParagraph("Допустимый габарит до земли в населенной местности, м");
            table.Rows[19].Cells[1].AddParagraph("Г");
            table.Rows[20].Cells[0].AddParagraph("Допустимый габарит до земли в ненаселенной местности, м");
            table.Rows[20].Cells[1].AddParagraph("Г");

            table.Rows[21].Cells[0].AddParagraph("Пролет ответвления, м");

            table.Rows[23].Cells[0].AddParagraph("Требования к арматуре в нормальном режиме работы ВЛ:").Format.Font.Bold = true;
            // The label shows the formula with the environment coefficients filled in. Rows 24 and
            // 25 of each data column apply the same product to that column's T_p_доп.
            pdf.WriteToCell(table.Rows[24].Cells[0], String.Format("МРН анкерного зажима не менее, кН\nT_[p_доп]∙γ_[м_анк]∙γ_[d_арм] = T_[p_доп]∙{0}∙{1}", env.γ_м_анк, env.γ_d_арм));

            pdf.WriteToCell(table.Rows[25].Cells[0], String.Format("МРН крюков и штырей (Fx -вдоль оси ВЛ) не менее, кН\nT_[p_доп]∙γ_[м_крюк]∙γ_[d_арм] = T_[p_доп]∙{0}∙{1}", env.γ_м_крюк, env.γ_d_арм));


            // Spans the main-line title over all conductor columns starting at column 2; with
            // Count = 3 it merges columns 2 to 4.
            table.Rows[0].Cells[2].MergeRight = Count - 1;
            table.Rows[0].Cells[2].AddParagraph("Проводники магистрали");

            // The branch title starts right after the last conductor column and is written only
            // when there are branches.
            if (Count_br > 0)
            {
                table.Rows[0].Cells[Count + 2].MergeRight = Count_br - 1;
                table.Rows[0].Cells[Count + 2].AddParagraph("Ответвления к вводам");
            }



            // Running data-column offset shared by both loops. Feeders fill first and branches
            // continue from where they stop, so the columns line up with the two merged titles.
            int ii0 = 0;


            foreach (Feeder f in Feeders)
            {
                foreach (Conductor con in f.Conductors)
                {
                    table.Rows[1].Cells[ii0 + 2].AddParagraph(con.Name).Format.Font.Bold = true;

                    // Stored values are scaled to the label units: diameter times 1000 to mm, mass
                    // times 1000 to kg/km, section times 10⁶ to mm², and modulus divided by 10⁶ to
                    // N/mm². These rows print the full double with current-culture formatting,
                    // without rounding.
                    table.Rows[2].Cells[ii0 + 2].AddParagraph((con.Diam * 1000.0).ToString());
                    table.Rows[3].Cells[ii0 + 2].AddParagraph((con.Mass * 1000.0).ToString());
                    table.Rows[4].Cells[ii0 + 2].AddParagraph((con.S*1000000).ToString());
                    table.Rows[5].Cells[ii0 + 2].AddParagraph((con.E / 1000000).ToString());
                    table.Rows[6].Cells[ii0 + 2].AddParagraph((con.α).ToString());
                
                    table.Rows[7].Cells[ii0 + 2].AddParagraph((con.Cx).ToString());
                    table.Rows[8].Cells[ii0 + 2].AddParagraph((con.Cxг).ToString());
                    // Tensions are divided by 1000 to give kN and printed as they are. Stresses
                    // are divided by 10⁶ and rounded to one decimal, so 23 460 000 becomes 23.5 on
                    // the second line.
                    table.Rows[11].Cells[ii0 + 2].AddParagraph(String.Format("{0}\n{1}", con.Tmax/1000.0, Math.Round(con.σ_max/1000000.0,1)));
                    table.Rows[12].Cells[ii0 + 2].AddParagraph(String.Format("{0}\n{1}",con.T_max_сг/1000.0, Math.Round(con.σ_max_сг/1000000.0,1)));
                    table.Rows[13].Cells[ii0 + 2].AddParagraph(String.Format("{0}\n{1}", con.T_max_сг_вибр/1000.0, Math.Round(con.σ_max_сг_вибр/1000000.0,1)));
                    table.Rows[14].Cells[ii0 + 2].AddParagraph(String.Format("{0}\n{1}", con.Tн/1000.0, Math.Round(con.σ_н/1000000.0,1)));
                    table.Rows[15].Cells[ii0 + 2].AddParagraph(String.Format("{0}\n{1}", con.T_p_доп/1000.0, Math.Round(con.σ_p_доп/1000000.0,1)));
                    table.Rows[16].Cells[ii0 + 2].AddParagraph(String.Format("{0}\n{1}", con.T_сг_доп/1000.0, Math.Round(con.σ_сг_доп/1000000.0, 1)));
                    table.Rows[18].Cells[ii0 + 2].AddParagraph((con.H).ToString());
                    table.Rows[19].Cells[ii0 + 2].AddParagraph((con.Clearance_pop).ToString());
                    table.Rows[20].Cells[ii0 + 2].AddParagraph((con.Clearance_unpop).ToString());
                    // Main-line conductors have no branch span, so the span row shows a dash.
                    table.Rows[21].Cells[ii0 + 2].AddParagraph("-");
                    // Required fitting strength in kN: for example, T_p_доп = 5000 N with
                    // coefficients 2 and 1.1 gives 5000·2·1.1/1000 = 11, printed with at most one
                    // decimal.
                    table.Rows[24].Cells[ii0 + 2].AddParagraph(Math.Round(con.T_p_доп * env.γ_м_анк * env.γ_d_арм / 1000.0, 1).ToString());
                    table.Rows[25].Cells[ii0 + 2].AddParagraph(Math.Round(con.T_p_доп * env.γ_м_крюк * env.γ_d_арм / 1000.0, 1).ToString());

        
                    ii0 ++;

                }
            }

            // Branches follow the same row layout with three differences: no clearance values
            // (dashes in rows 19 and 20), the span in row 21, and only the tension, without a
            // stress line, in row 14.
            foreach (Branch f in Branches)
            {
                table.Rows[1].Cells[ii0 + 2].AddParagraph(f.Name).Format.Font.Bold = true;
 



                table.Rows[2].Cells[ii0 + 2].AddParagraph((f.Diam * 1000.0).ToString());
                table.Rows[3].Cells[ii0 + 2].AddParagraph((f.Mass * 1000.0).ToString());
                table.Rows[4].Cells[ii0 + 2].AddParagraph((f.S * 1000000).ToString());
                table.Rows[5].Cells[ii0 + 2].AddParagraph((f.E / 1000000).ToString());
                table.Rows[6].Cells[ii0 + 2].AddParagraph(f.α.ToString());

                table.Rows[7].Cells[ii0 + 2].AddParagraph(f.Cx.ToString());
                table.Rows[8].Cells[ii0 + 2].AddParagraph(f.Cxг.ToString());
                table.Rows[11].Cells[ii0 + 2].AddParagraph(String.Format("{0}\n{1}", f.Tmax / 1000.0, Math.Round(f.σ_max / 1000000.0, 1)));
                table.Rows[12].Cells[ii0 + 2].AddParagraph(String.Format("{0}\n{1}", f.T_max_сг / 1000.0, Math.Round(f.σ_max_сг / 1000000.0, 1)));
                table.Rows[13].Cells[ii0 + 2].AddParagraph(String.Format("{0}\n{1}", f.T_max_сг_вибр / 1000.0, Math.Round(f.σ_max_сг_вибр / 1000000.0, 1)));
                table.Rows[14].Cells[ii0 + 2].AddParagraph(String.Format("{0}", f.Tн / 1000.0));
                table.Rows[15].Cells[ii0 + 2].AddParagraph(String.Format("{0}\n{1}", f.T_p_доп / 1000.0, Math.Round(f.σ_p_доп / 1000000.0, 1)));
                table.Rows[16].Cells[ii0 + 2].AddParagraph(String.Format("{0}\n{1}", f.T_сг_доп / 1000.0, Math.Round(f.σ_сг_доп / 1000000.0, 1)));
                table.Rows[18].Cells[ii0 + 2].AddParagraph((f.H).ToString());
                table.Rows[19].Cells[ii0 + 2].AddParagraph("-");
                table.Rows[20].Cells[ii0 + 2].AddParagraph("-");
                table.Rows[21].Cells[ii0 + 2].AddParagraph((f.Span).ToString());
                table.Rows[24].Cells[ii0 + 2].AddParagraph(Math.Round(f.T_p_доп * env.γ_м_анк * env.γ_d_арм / 1000.0, 1).ToString());
                table.Rows[25].Cells[ii0 + 2].AddParagraph(Math.Round(f.T_p_доп * env.γ_м_крюк * env.γ_d_арм / 1000.0, 1).ToString());
                
                
                
                ii0 ++;
            }

        }

    }
}
