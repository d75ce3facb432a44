/*
 * Builds overhead-line span and sag tables and writes them into the MigraDoc document held by an
 * OutPDF wrapper. CalculateSpansTable sweeps four wind regions by four ice regions for each
 * variant. For each pair it takes the smallest ComputeClearanceSpan over the variant's conductors
 * and the pole-limited ComputeWindSpan. CalculateSagsTable lays out a tension-and-sag table for
 * each unique conductor from Conductor.Calculate results. Both span searches raise the span in 1 m
 * steps until a limit is reached (allowed sag, or the pole moment Mст) and return the last step
 * still within it. γ_nw and γ_nг derive reliability factors from feeder voltages and counts for
 * the sag table and for both span searches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Tables;

namespace Mech
{
    /// <summary>
    /// Holds no instance state: everything is static and shares only the constant below and the
    /// document reached through OutPDF, so sections and tables appear in the order the methods are
    /// called.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Serves two purposes: the heading level passed to WriteHeader, and the number of decimals
        /// given to Math.Round for many printed values.
        /// </summary>
        private const int pr = 2;

        /// <summary>
        /// Fills one landscape table with three blocks of rows: clearance spans for unpopulated
        /// terrain, clearance spans for populated terrain, and wind spans. Each variant gets one
        /// row per block. Each row has 16 values, one for every wind-region/ice-region pair from 1
        /// to 4. Every value is computed fresh with writeToPDF false, so only the table itself
        /// reaches the document.
        /// </summary>
        public static void CalculateSpansTable(List<Variant> variants, Intermediate_pole selectedPole, LineEnvironment baseLineEnv, OutPDF pdf)
        {
            // AddSection makes the new section the document's LastSection, and the table below is
            // added there; this line must run before AddTable.
            pdf.document.AddSection().PageSetup.Orientation = Orientation.Landscape;
            int regionQty = 4;
            // Four wind regions times four ice regions gives 16 value columns after the label
            // column.
            int totalColsQty = regionQty * regionQty;
            pdf.WriteHeader("Таблица расчетных пролетов", pr);
            pdf.WriteLn("");
            Table table = pdf.document.LastSection.AddTable();
            table.Borders.Style = BorderStyle.Single;
            table.Rows.Height = Unit.FromMillimeter(6);
            Column firstCol = table.AddColumn(Unit.FromMillimeter(50));
            // The 50 mm label column is taken out of 269 mm and the rest is split evenly, e.g.
            // (269 − 50) / 16 ≈ 13.69 mm per region column.
            Unit otherColsWidth = ((float)Unit.FromMillimeter(269) - (float)firstCol.Width) / totalColsQty;
            for (int i = 0; i < totalColsQty; i++)
            {
                table.AddColumn(otherColsWidth);
            }
            // Layout for n variants: rows 0–4 are the header, row 5 is a block title, then n rows;
            // row n+6 is a title, then n rows; row 2n+7 is a title, then n rows. That totals 3n+8
            // rows, matching the indices used below.
            for (int i = 0; i < variants.Count * 3 + 8; i++)
            {
                table.AddRow();
            }
            // The label cell in the top-left covers the five header rows 0–4.
            table.Rows[0].Cells[0].MergeDown = 4;
            table.Rows[0].Cells[1].MergeRight = totalColsQty - 1;
            table.Rows[1].Cells[1].MergeRight = totalColsQty - 1;
            // Row 2 carries one wind-region number per group of four columns, so each group's
            // first cell is merged across its group.
            table.Rows[2].Cells[1].MergeRight = regionQty - 1;
            table.Rows[2].Cells[regionQty + 1].MergeRight = regionQty - 1;
            table.Rows[2].Cells[2 * regionQty + 1].MergeRight = regionQty - 1;
            table.Rows[2].Cells[3 * regionQty + 1].MergeRight = regionQty - 1;
            table.Rows[2].Cells[4 * regionQty + 0].MergeRight = regionQty - 1;
            table.Rows[3].Cells[1].MergeRight = totalColsQty - 1;
            // Block titles merge cell 0 right by 16 cells so they span all 17 columns.
            table.Rows[5].Cells[0].MergeRight = totalColsQty;
            table.Rows[variants.Count + 6].Cells[0].MergeRight = totalColsQty;
            table.Rows[2 * variants.Count + 7].Cells[0].MergeRight = totalColsQty;
            // The pole name and setting depth H1 head the table; every span below is for this one
            // pole.
            table.Rows[0].Cells[1].AddParagraph("Опора на базе стойки " + selectedPole.Name + ", " + "заглубление " + selectedPole.H1 + " м");
            table.Rows[1].Cells[1].AddParagraph("Район по ветру, нормативное ветровое давление W0, Па");
            table.Rows[3].Cells[1].AddParagraph("Район по гололеду, нормативная толщина стенки гололеда bэ, мм");
            table.Rows[5].Cells[0].AddParagraph("Габаритные пролеты для ненаселенной местности");
            table.Rows[variants.Count + 6].Cells[0].AddParagraph("Габаритные пролеты для населенной местности");
            table.Rows[2 * variants.Count + 7].Cells[0].AddParagraph("Ветровые пролеты для населенной и ненаселенной местности");
            int col = 1;
            // Column for a pair is 1 + (wind − 1)·4 + (ice − 1); e.g. wind region 3, ice region 2
            // lands in column 10. Row 2 gets the wind number and row 4 repeats ice numbers 1–4 in
            // each group.
            for (int wcol = 1; wcol <= regionQty; wcol++)        
            {
                table.Rows[2].Cells[col].AddParagraph(wcol.ToString()); 
                for (int frow = 1; frow <= regionQty; frow++)
                {
                    table.Rows[4].Cells[col + frow - 1].AddParagraph(frow.ToString());
                }
                col += regionQty;
            }
            // First data row of each block, one row past its title row; all three advance
            // together, once per variant.
            int row = 6;
            int row2 = variants.Count + 7;
            int row3 = 2 * variants.Count + 8;
            foreach (Variant variant in variants)
            {
                foreach (Feeder feeder in variant.Feeders)
                {
                    foreach (Conductor conductor in feeder.Conductors)
                    {
                        // Each conductor name is added as a separate paragraph in the same label
                        // cell, so a variant's row lists all its conductors.
                        table.Rows[row].Cells[0].AddParagraph(conductor.Name + ", h=" + conductor.H + "м");
                        table.Rows[row2].Cells[0].AddParagraph(conductor.Name + ", h=" + conductor.H + "м");
                        table.Rows[row3].Cells[0].AddParagraph(conductor.Name + ", h=" + conductor.H + "м");
                    }
                }
                int regionCol = 1;
                for (int wregion = 1; wregion <= regionQty; wregion++)
                {
                    for (int fregion = 1; fregion <= regionQty; fregion++)
                    {
                        // Cloning keeps baseLineEnv unchanged, so every pair starts from the same
                        // base with only the regions, angle and terrain overridden.
                        LineEnvironment env = (LineEnvironment)baseLineEnv.Clone();
                        env.WindRegion = wregion;
                        env.IceRegion = fregion;
                        // φ = π/2 makes sin²φ equal 1 in the conductor wind-load formula, i.e.
                        // wind straight across the line.
                        env.φ = Math.PI / 2;
                        env.typeOfTerrain = LineEnvironment.TypeOfTerrain.Populated;
                        // env2 differs from env only in terrain, so clearance spans are compared
                        // for populated against unpopulated ground under the same loads.
                        LineEnvironment env2 = (LineEnvironment)env.Clone();
                        env2.typeOfTerrain = LineEnvironment.TypeOfTerrain.Unpopulated;
                        // lineEnv4 uses φ = π and is passed to ComputeWindSpan only for the branch
                        // tensions.
                        LineEnvironment lineEnv4 = (LineEnvironment)env.Clone();
                        lineEnv4.φ = Math.PI;
                        // The cell value is the smallest span over all conductors, since the
                        // tightest conductor governs. With no conductors the value stays positive
                        // infinity and is printed that way.
                        double minClearanceSpan = double.PositiveInfinity;
                        double minBasicSpan = double.PositiveInfinity;
                        foreach (Feeder feeder in variant.Feeders)
                        {
                            foreach (Conductor conductor in feeder.Conductors)
                            {
                                // Unpopulated results go to the first block, whose title names
                                // unpopulated terrain; populated results (env) go to the second
                                // block.
                                double ClrSpan = Engine.ComputeClearanceSpan(env2, conductor, variant, pdf, writeToPDF: false);
                                if (ClrSpan < minClearanceSpan)
                                {
                                    minClearanceSpan = ClrSpan;
                                }
                                double basicSpan = Engine.ComputeClearanceSpan(env, conductor, variant, pdf, writeToPDF: false);
                                if (basicSpan < minBasicSpan)
                                {
                                    minBasicSpan = basicSpan;
                                }
                            }
                        }
                        table.Rows[row].Cells[regionCol + fregion - 1].AddParagraph(Math.Round(minClearanceSpan, 1).ToString());
                        table.Rows[row2].Cells[regionCol + fregion - 1].AddParagraph(Math.Round(minBasicSpan, 1).ToString());
                        // The wind span depends on the whole variant and the pole, not on a single
                        // conductor, so it is computed once per region pair outside the conductor
                        // loop.
                        double windSpan = Engine.ComputeWindSpan(env, lineEnv4, variant, selectedPole, pdf, false);
                        table.Rows[row3].Cells[regionCol + fregion - 1].AddParagraph(Math.Round(windSpan, 1).ToString());
                    }
                    regionCol += regionQty;
                }
                // Rows advance once per variant, after all 16 columns of that variant are filled
                // in each block.
                row++;
                row2++;
                row3++;
            }
        }
        /// <summary>
        /// Рассчитывает и формирует в PDF таблицы с основными расчетными параметрами для всех уникальных проводников ВЛ входящих в рассматриваемый вариант.
        /// </summary>
        /// <param name="variant">Вариант с описанной ВЛ</param>
        /// <param name="climat">Параметры климатической среды</param>
        /// <param name="spans">Пролеты HПг</param>
        /// <param name="useAverageSpan">Использовать ли приведенный пролет с учетом повторной натяжки (Lпр)</param>
        /// <param name="pdf">Экземпляр обертки PDF-документа для вывода</param>
        /// <param name="startFromNewPage">Начинать ли таблицы с новой страницы</param>
        /// <exception cref="Exception">Если список пролетов HПг = 0</exception>
        public static void CalculateSagsTable(Variant variant, LineEnvironment climat, List<double> spans, bool useAverageSpan, OutPDF pdf, bool startFromNewPage)
        {
            // The check runs before any section is added, so empty input leaves the document
            // untouched.
            if (spans.Count() == 0)
            {
                throw new Exception("Неправильно указаны исходные данные");
            }
            // Computes the ruling span √(Σl³/Σl); e.g. spans 40 and 50 give √((64000 + 125000)/90)
            // = √2100 ≈ 45.83 m. It is computed even when useAverageSpan is false, but used only
            // then.
            double averageSpan = Math.Sqrt(spans.Sum(x => Math.Pow(x, 3)) / spans.Sum());
            // Distinct keeps the first-occurrence order, and each distinct span becomes one table
            // row.
            List<double> uniquespans = spans.Distinct().ToList();
            // Conductors repeated with the same name, tension and height are tabled once; each
            // unique one gets its own landscape section.
            foreach (Conductor cond in GetUniqueConductors(variant))
            {
                pdf.document.AddSection().PageSetup.Orientation = Orientation.Landscape;
                pdf.WriteHeader("Таблица тяжений и стрел провеса в установившемся режиме", pr);
                pdf.WriteLn(cond.Name);
                pdf.WriteLn("Район по ветру:\t\t" + climat.WindRegion + " (" + climat.W0 + " Па)");
                // Bэ is multiplied by 1000 for the mm label. Stresses below are divided by 1e06 to
                // print in Н/мм², so they are held in N/m².
                pdf.WriteLn("Район по гололеду:\t" + climat.IceRegion + " (" + climat.Bэ * 1000 + " мм)");
                pdf.WriteLn("Высота подвески:\t" + cond.H + " м");
                if (useAverageSpan)
                {
                    pdf.WriteLn("Приведенный пролет:\t" + Math.Round(averageSpan, 2) + " м");
                }
                pdf.WriteLn("Максимальное (нормативное) тяжение проводника:");
                pdf.WriteLn("\t- в режимах наибольшей нагрузки и низшей температуры:\tT_[p_доп] = " + cond.T_p_доп + " Н;\tσ_[p_доп] = " + "T_[p_доп]/S = " + Math.Round(cond.σ_p_доп / 1e06, 1) + " Н/мм^[2].");
                pdf.WriteLn("\t- в режиме среднегодовой температуры:\t\t\t\tT_[сг_доп] = " + cond.T_сг_доп + " Н;\tσ_[сг_доп] = " + "T_[сг_доп]/S = " + Math.Round(cond.σ_сг_доп / 1e06, 1) + " Н/мм^[2].");

                List<double> plas = new List<double>() { };
                // Mounting temperatures run from −20 in steps of 5 while below tmax; e.g. tmax =
                // 40 gives −20…35, which is 12 values.
                for (int tpl = -20; tpl < climat.tmax; tpl += 5)
                {
                    plas.Add(tpl);
                }
                // Seven tension columns are the mode name plus six modes. The sag columns are
                // tmin, one per mounting temperature, tmax and the ice mode. With 12 temperatures,
                // allsum = 1 + 7 + 15 = 23.
                int tensionColsQty = 7;
                int sagColsQty = plas.Count() + 3;
                int allsum = 1 + tensionColsQty + sagColsQty;
                // The two extra rows are the header rows built by CreatePDFTable, so data rows
                // start at index 2.
                int rowsCount = uniquespans.Count() + 2;

                Table table = CreatePDFTable(climat, allsum, rowsCount, plas, pdf);

                // Both factors depend only on the variant's feeders, so they are the same for
                // every span and conductor.
                double gamma_fvert = γ_nw(variant);
                double gamma_fgol = γ_nг(variant);

                // Row index 2 maps to uniquespans[0], and each row holds one span.
                for (int prolet = 2; prolet < rowsCount; prolet++)
                {
                    double proletValue = uniquespans[prolet - 2];
                    Result res;
                    // With useAverageSpan the ruling span is passed as the first argument and the
                    // row's own span as the second; otherwise the row span fills both.
                    if (useAverageSpan)
                    {
                        res = cond.Calculate(averageSpan, proletValue, climat, gamma_fvert, gamma_fgol, plas, pdf, false);
                    }
                    else
                    {
                        res = cond.Calculate(proletValue, proletValue, climat, gamma_fvert, gamma_fgol, plas, pdf, false);
                    }
                    Row row = table.Rows[prolet];
                    row.Cells[0].AddParagraph(res.L.ToString());
                    row.Cells[1].AddParagraph(res.BaseModeName);
                    // Tensions go from cell 2 onward in the order States_pue lists them. They line
                    // up with the six mode headers (ВГ, В, ice, tmin, tсг, tmax) only if the list
                    // holds those modes in that order.
                    var stolb = 0;
                    foreach (State state in res.States_pue)
                    {
                        row.Cells[stolb + 2].AddParagraph(Math.Round(state.T).ToString());
                        stolb++;
                    }
                    // The tmin sag is looked up by mode name; if no state has that name, Find
                    // returns null and reading f throws.
                    row.Cells[8].AddParagraph(Math.Round(res.States_pue.Find(n => n.ModeName == "tmin").f, 2).ToString("0.00"));

                    var stolb5 = 0;
                    // Mounting sags fill cells 9 onward, one per temperature in plas, matching the
                    // header cells k + 9 from CreatePDFTable.
                    foreach (State state in res.States_mounting)
                    {
                        row.Cells[stolb5 + tensionColsQty + 2].AddParagraph(Math.Round(state.f, 2).ToString("0.00"));
                        stolb5++;
                    }

                    // The last two cells hold the tmax sag and the sag of the mode named "(-5)Г",
                    // again found by name.
                    row.Cells[allsum - 2].AddParagraph(Math.Round(res.States_pue.Find(n => n.ModeName == "tmax").f, 2).ToString("0.00"));
                    row.Cells[allsum - 1].AddParagraph(Math.Round(res.States_pue.Find(n => n.ModeName == "(-5)Г").f, 2).ToString("0.00"));
                }
            }
        }
        /// <summary>
        /// Вычисляет ветровой пролет ВЛ с учетом заданного варианта и перечня входящих в пролет проводников и конструкций
        /// </summary>
        /// <param name="env">Климатические условия в режиме ветра</param>
        /// <param name="variant">Вариант с описанной ВЛ</param>
        /// <param name="pole">Стойка с заданными параметрами</param>
        /// <param name="pdf">Экземпляр обертки PDF-документа для вывода</param>
        /// <returns>Ветровой пролет ВЛ</returns>
        public static double ComputeWindSpan(LineEnvironment env, LineEnvironment climatForBranches, Variant variant, Intermediate_pole pole, OutPDF pdf, bool writeToPDF)
        {
            // A portrait section is opened only when writing, so table-only callers add nothing to
            // the document.
            if (writeToPDF)
            {
                pdf.document.AddSection().PageSetup.Orientation = Orientation.Portrait;
            }
            // Fixed factors: 1.05 on conductor weight, 1.1 on pole and fitting weight, 1.3 on
            // every wind load and branch moment, and 1 as the working-condition factor on ice load
            // in the second mode.
            double gamma_fvesConds = 1.05;
            double gamma_fvesPole = 1.1;
            double gamma_fw = 1.3;
            double gamma_dcoef = 1;

            // M1 is the weight of the pole's above-ground part, G1, acting on its deflection f1.
            double M1 = env.g * pole.G1 * pole.f1;
            double M2 = 0;
            foreach (Fitting fit in variant.Fittings)
            {
                // Each fitting's lever arm comes from its X,Y position on the deflected pole (see
                // GetShoulder); its weight times that arm adds to M2.
                double shoulder = Engine.GetShoulder(pole.H, pole.f, fit.X, fit.Y);
                M2 += env.g * fit.Mass * shoulder;
            }
            // M3 does not depend on span or mode, so it is added unchanged to both loop totals.
            double M3 = gamma_fvesPole * (M1 + M2);

            double gamma_fvert = γ_nw(variant);
            double gamma_fgol = γ_nг(variant);

            if (writeToPDF)
            {
                pdf.WriteHeader("Расчет ветрового пролета", 1);
                pdf.WriteLn("\nγ_[fвес1] = 1,05 - Коэффициент надежности по весовой нагрузке = 1,05 для проводов, изоляторов, арматуры (ПУЭ 2.5.69)");
                pdf.WriteLn("γ_[fвес2] = 1,1 - Коэффициент надежности по весовой нагрузке = 1,1 - для конструкций опор (МП1 табл.1, ПУЭ 2.5.69)");
                pdf.WriteLn("γ_[fw_оп] = 1,3 - Коэффициент надежности по ветровой нагрузке (для расчетов по ПУЭ 2.5.62, 2.5.63)");
                pdf.WriteLn("γ_[d_оп] = 1 - Коэффициент условий работы (ПУЭ 2.5.65)");
                pdf.WriteLn("γ_[nw] = " + gamma_fvert + " - Коэффициент надежности по ответственности (для расчета ветровой нагрузки)(ПУЭ 2.4.11/2.5.54)");
                pdf.WriteLn("γ_[nг] = " + gamma_fgol + " - Коэффициент надежности по ответственности (для расчета гололедной нагрузки)(ПУЭ 2.4.11/2.5.55)");
                pdf.WriteLn("\nM_[1] = g∙G_[1]∙f_[1] = " + Math.Round(env.g, pr) + "∙" + pole.G1 + "∙" + pole.f1 + " = " + Math.Round(M1, pr) + " Н/м - Момент от веса надземной части стойки на её прогибе");
                pdf.WriteLn("M_[2] = Σ(g∙m∙F) = " + Math.Round(M2, pr) + " Н/м - Момент от веса таверс и арматуры на прогибе опоры");
                pdf.WriteLn("M_[g] = γ_[fвес2]∙(M_[1] + M_[2]) = " + gamma_fvesPole + "∙(" + Math.Round(M1, pr) + "+" + Math.Round(M2, pr) + ") = " + Math.Round(M3, pr) + " Н/м - Суммарный момент от веса стойки, таверс и арматуры на прогибе опоры");
            }
            // A 1 m step means both results are whole metres.
            double step = 1d;
            double windSpan1 = 0;
            double windSpan2 = 0;

            if (writeToPDF)
            {
                pdf.WriteHeader("1) Ветровой пролёт в режиме ветрового давления W0, гололёд отсутствует:", pr);
            }
            // The mean wind load on the pole plus its pulsating part (β times the mean), scaled by
            // the factors, gives the design wind load. Taking it at mid-height H/2 gives the
            // pole's own wind moment.
            double Q_c1 = (env.k_w * env.W0 * pole.Cx0 * pole.A);
            double Q_p1 = (pole.β * Q_c1);
            double Q_w01 = ((Q_c1 + Q_p1) * gamma_fvert * env.γ_pw * gamma_fw);
            double M_01 = Q_w01 * pole.H / 2;
            double M_b = 0;

            if (writeToPDF)
            {
                pdf.WriteHeader("Момент от тяжения проводов ответвления к вводу:", 3);
            }
            foreach (Branch branch in variant.Branches)
            {
                // Branch tensions come from climatForBranches (CalculateSpansTable passes a copy
                // with φ = π). The no-ice wind mode is the state named "В".
                Result branchRes = branch.GetTensions(climatForBranches, pdf, false);
                // x = 0 puts the branch on the pole axis, so F is just the pole's horizontal shift
                // at the branch height.
                double F = Engine.GetShoulder(pole.H, pole.f, 0, branch.H);
                State branchState = branchRes.States_pue.Find(n => n.ModeName == "В");

                // The stress is reduced for the pole shifting by F toward the branch: with F = 0
                // the formula returns σ unchanged, and a larger F gives a smaller stress.
                double T_reduced = Engine.Reduction(branch.Span, F, branchState.γ, branchState.σ);
                // Multiplying the reduced stress by the cross-section S gives the reduced tension
                // in newtons.
                double T = T_reduced * branch.S;
                // Branch moment applies the factor gamma_fw (1.3) at the attachment height, as the
                // iced mode does.
                double branchM = T * branch.H * gamma_fw;
                M_b += branchM;
                if (writeToPDF)
                {
                    pdf.WriteLn("\nПровод " + branch.Name + ", L=" + branch.Span + " м:");
                    pdf.WriteLn("T = σ∙S = " + Math.Round(branchState.σ / 1e06, 2) + "∙" + Math.Round(branch.S * 1e06, 2) + " = " + Math.Round(branchState.T, 2) + " Н - Тяжение в рассматриваемом режиме без учета редукции");
                    pdf.WriteLn("F = " + Math.Round(F, 2) + " м - Прогиб опоры в месте крепления ответвления к вводу");
                    pdf.WriteLn("T_[ред.] = σ_[ред.]∙S = " + Math.Round(T_reduced / 1e06, 2) + "∙" + Math.Round(branch.S * 1e06, 2) + " = " + Math.Round(T, 2) + " Н - Тяжение в рассматриваемом режиме с учетом редукции");
                    pdf.WriteLn("M_[b] = T_[ред.]∙h∙1,3 = " + Math.Round(T, 2) + "∙" + Math.Round(branch.H, 2) + "∙1,3 = " + Math.Round(branchM, 2) + " Н∙м - Момент от тяжения провода " + branch.Name + ", действующий на стойку");
                }
            }
            if (writeToPDF)
            {
                pdf.WriteLn("\nΣM_[b] = " + Math.Round(M_b, 2) + " Н∙м - Суммарный момент от тяжения проводов ответвления к вводу, воспринимаемый опорой");
                pdf.WriteHeader("Момент от ветровой нагрузки на стойку:", 3);
                pdf.WriteLn("Q_[нс1] = k_[w]∙W_[0]∙C_[x0]∙A = " + env.k_w + "∙" + env.W0 + "∙" + pole.Cx0 + "∙" + pole.A + " = " + Q_c1 + " Н - Нормативная средняя составляющая ветровой нагрузки на опору (ПУЭ 2.5.59)");
                pdf.WriteLn("Q_[нп1] = β∙Q_[нс1] = " + pole.β + "∙" + Q_c1 + " = " + Q_p1 + " Н - Нормативная пульсационная составляющая ветровой нагрузки (ПУЭ 2.5.60)");
                pdf.WriteLn("Q_[w01] = (Q_[нс1] + Q_[нп1])∙γ_[nw]∙γ_[pw]∙γ_[fw_оп] = (" + Q_c1 + "+" + Q_p1 + ")∙" + gamma_fvert + "∙" + env.γ_pw + "∙" + gamma_fw + " = " + Math.Round(Q_w01, 2) + " Н - Расчетная ветровая нагрузка на конструкцию опоры (ПУЭ 2.5.63)");
                pdf.WriteLn("M_[01] = Q_[w01]∙H/2 = " + Q_w01 + "∙" + pole.H + "/2 = " + Math.Round(M_01, 2) + " Н∙м - Момент от ветровой нагрузки на стойку");

                pdf.WriteLn("\nИтерационно увеличиваем пролет до тех пор пока момент от нагрузок не будет приближенно равен моменту стойки:");
            }
            // The prev* values keep the last admissible step's moments so the printed breakdown
            // matches the reported span.
            double prevM_r1 = 0;
            double prevM_w1 = 0;
            double prevM_p1 = 0;
            double M_w1 = 0;
            double M_p1 = 0;
            double L_ves2 = 0;
            double L = 0;
            double L_ves = 0;
            double M_r1 = 0;
            // Example: if the total stays below Mст for L = 1…37 m and reaches it at 38 m, the
            // loop stops after computing 38 and windSpan1 is 37. If 1 m already reaches Mст, the
            // result is 0.
            while (pole.Mст > M_r1)
            {
                // These assignments run before L is increased, so after the loop they hold the
                // previous (still admissible) step rather than the one that exceeded Mст.
                windSpan1 = L;
                prevM_r1 = M_r1;
                prevM_w1 = M_w1;
                prevM_p1 = M_p1;
                L_ves2 = L_ves;
                L += step;
                // The weight span is taken 25% longer than the wind span.
                L_ves = 1.25 * L;
                M_w1 = 0;
                M_p1 = 0;
                foreach (Feeder feeder in variant.Feeders)
                {
                    foreach (Conductor conductor in feeder.Conductors)
                    {
                        // The conductor's wind load per metre is found for the trial span (Pw0н
                        // takes L) and scaled by the factors; that load times L, acting at
                        // suspension height H, gives its wind moment.
                        double P_w0n = conductor.Pw0н(env, L);
                        double P_w0_op = P_w0n * gamma_fvert * env.γ_pw * gamma_fw;
                        M_w1 += P_w0_op * L * conductor.H;

                        double m_g = conductor.Mass * env.g * gamma_fvesConds;
                        // The weight moment uses the conductor's lever arm on the deflected pole,
                        // including its horizontal offset from the axis.
                        double Shoulder = Engine.GetShoulder(pole.H, pole.f, conductor.Offset_X, conductor.H);
                        M_p1 += m_g * L_ves * Shoulder;
                    }
                }
                // All five moment terms are summed again each step; only the two conductor terms
                // change with L.
                M_r1 = (M_w1 + M_p1 + M_01 + M3 + M_b);
            }
            if (writeToPDF)
            {
                // L_ves2 is the weight span of the reported step, i.e. 1.25 × windSpan1.
                pdf.WriteLn("L = " + Math.Round(windSpan1, pr) + " м - ожидаемая величина пролета");
                pdf.WriteLn("L_[вес] = 1,25∙L = 1,25∙" + Math.Round(windSpan1, pr) + " = " + Math.Round(L_ves2, pr) + " м - Весовой пролет с 25% запасом на рельеф местности");
                pdf.WriteHeader("Моменты от ветровой и весовой нагрузки:", 3);
                foreach (Feeder feeder in variant.Feeders)
                {
                    foreach (Conductor conductor in feeder.Conductors)
                    {
                        // Per-conductor terms are recomputed at windSpan1 and L_ves2 for printing,
                        // so they belong to the reported span.
                        double P_w0nn = conductor.Pw0н(env, windSpan1);
                        double P_w0_opp = P_w0nn * gamma_fvert * env.γ_pw * gamma_fw;
                        double m_g = conductor.Mass * env.g * gamma_fvesConds;
                        double Shoulder2 = Engine.GetShoulder(pole.H, pole.f, conductor.Offset_X, conductor.H);
                        double P_wresult = P_w0_opp * windSpan1 * conductor.H;
                        double P_mresult = m_g * L_ves2 * Shoulder2;
                        pdf.WriteLn("\n" + feeder.Number + ", " + conductor.Name);
                        pdf.WriteLn("P_[w0н] = a_[w0]∙k_[l]∙k_[w]∙C_[x]∙W_[0]∙d∙sin²φ = " + conductor.a_w(env.W0) + "∙" + conductor.k_l(windSpan1) + "∙" + env.k_w + "∙" + conductor.Cx + "∙" + env.W0 + "∙" + conductor.Diam + "∙" + Math.Pow(Math.Sin(env.φ), 2) + " = " + Math.Round(P_w0nn, 2) + " Н/м - Нормативная нагрузка от ветра без гололеда (ПУЭ 2.5.52)");
                        pdf.WriteLn("P_[w0_оп] = P_[w0н]∙γ_[nw]∙γ_[pw]∙γ_[fw_оп] = " + Math.Round(P_w0nn, 2) + "∙" + gamma_fvert + "∙" + env.γ_pw + "∙" + gamma_fw + " = " + Math.Round(P_w0_opp, 2) + " Н/м - Расчетная ветровая нагрузка, воспринимаемая опорой (ПУЭ 2.5.62)");
                        pdf.WriteLn("P_[п] = m∙g∙γ_[fвес1] = " + conductor.Mass + "∙" + Math.Round(env.g, pr) + "∙" + gamma_fvesConds + " = " + Math.Round(m_g, pr) + " Н/м - Расчетная нагрузка на опору ВЛ от веса " + conductor.Name + " (ПУЭ 2.5.69)");
                        pdf.WriteLn("F = " + Math.Round(Shoulder2, pr) + " м - Плечо от весовой нагрузки " + conductor.Name + " на прогибе опоры");
                        pdf.WriteLn("M_[w] = P_[w0_оп]∙L∙H = " + Math.Round(P_w0_opp, pr) + "∙" + Math.Round(windSpan1, pr) + "∙" + conductor.H + " = " + Math.Round(P_wresult, pr) + " Н∙м - Момент от ветровой нагрузки на " + conductor.Name + ", воспринимаемый опорой");
                        pdf.WriteLn("M_[п] = P_[п]∙L_[вес]∙F = " + Math.Round(m_g, pr) + "∙" + Math.Round(L_ves2, pr) + "∙" + Math.Round(Shoulder2, pr) + " = " + Math.Round(P_mresult, pr) + " Н∙м - Момент от весовой нагрузки " + conductor.Name + ", воспринимаемый опорой");
                    }
                }
                // The terms and the total are those of the reported span, not of the step that
                // exceeded capacity.
                pdf.WriteLn("\nM_[р1] = ΣM_[w] + ΣM_[п] + M_[01] + M_[g] + ΣM_[b] = " + Math.Round(prevM_w1, pr) + " + " + Math.Round(prevM_p1, pr) + " + " + Math.Round(M_01, pr) + " + " + Math.Round(M3, pr) + " + " + Math.Round(M_b, pr) + " = " + Math.Round(prevM_r1, pr) + " Н∙м - Суммарный момент, действующий на стойку");
                pdf.WriteLn("L_[в1] = " + Math.Round(windSpan1, pr) + " м - Ветровой пролёт в режиме ветрового давления W0, гололёд отсутствует");
                pdf.WriteHeader("2) Ветровой пролёт в режиме ветрового давления Wг на проводники, покрытые гололедом:", pr);
            }

            // The ice mode repeats the same steps with Wг for the pole, the iced wind-load method
            // for conductors, and ice weight added to conductor weight.
            double Q_c2 = (env.k_w * env.Wг * pole.Cx0 * pole.A);
            double Q_p2 = (pole.β * Q_c2);
            double Q_w02 = ((Q_c2 + Q_p2) * gamma_fvert * env.γ_pw * gamma_fw);
            double M_02 = Q_w02 * pole.H / 2;
            double M_b2 = 0;

            if (writeToPDF)
                pdf.WriteHeader("Момент от тяжения проводов ответвления к вводу:", 3);
            foreach (Branch branch2 in variant.Branches)
            {
                Result branchRes2 = branch2.GetTensions(climatForBranches, pdf, false);
                double F = Engine.GetShoulder(pole.H, pole.f, 0, branch2.H);
                // In this mode the branch tension is taken from the state named "ВГ (Pmax)".
                State branchState = branchRes2.States_pue.Find(n => n.ModeName == "ВГ (Pmax)");
                double T_reduced = Engine.Reduction(branch2.Span, F, branchState.γ, branchState.σ);
                double T = T_reduced * branch2.S;
                double branchM = T * branch2.H * gamma_fw;
                M_b2 += branchM;
                if (writeToPDF)
                {
                    pdf.WriteLn("\nПровод " + branch2.Name + " L=" + branch2.Span + " м:");
                    pdf.WriteLn("T = σ∙S = " + Math.Round(branchState.σ / 1e06, 2) + "∙" + Math.Round(branch2.S * 1e06, 2) + " = " + Math.Round(branchState.T, 2) + " Н - Тяжение в рассматриваемом режиме без учета редукции");
                    pdf.WriteLn("F = " + Math.Round(F, 2) + " м - Прогиб опоры в месте крепления ответвления к вводу");
                    pdf.WriteLn("T_[ред.] = σ_[ред.]∙S = " + Math.Round(T_reduced / 1e06, 2) + "∙" + Math.Round(branch2.S * 1e06, 2) + " = " + Math.Round(T, 2) + " Н - Тяжение в рассматриваемом режиме с учетом редукции");
                    pdf.WriteLn("M_[b] = T_[ред.]∙h∙1,3 = " + Math.Round(T, 2) + "∙" + Math.Round(branch2.H, 2) + "∙1,3 = " + Math.Round(branchM, 2) + " Н∙м - Момент от тяжения провода " + branch2.Name + ", действующий на стойку");
                }
            }
            if (writeToPDF)
            {
                pdf.WriteLn("\nΣM_[b] = " + Math.Round(M_b2, 2) + " Н∙м - Суммарный момент от тяжения проводов ответвления к вводу, воспринимаемый опорой");
                pdf.WriteHeader("Момент от ветровой нагрузки на стойку:", 3);
                pdf.WriteLn("Q_[нс2] = k_[w]∙W_[г]∙C_[x0]∙A = " + env.k_w + "∙" + env.Wг + "∙" + pole.Cx0 + "∙" + pole.A + " = " + Q_c2 + " Н - Нормативная средняя составляющая ветровой нагрузки на опору (ПУЭ 2.5.59)");
                pdf.WriteLn("Q_[нп2] = β∙Q_[нс2] = " + pole.β + "∙" + Q_c2 + " = " + Q_p2 + " Н - Нормативная пульсационная составляющая ветровой нагрузки (ПУЭ 2.5.60)");
                pdf.WriteLn("Q_[w02] = (Q_[нс2] + Q_[нп2])∙γ_[nw]∙γ_[pw]∙γ_[fw_оп] = (" + Q_c2 + "+" + Q_p2 + ")∙" + gamma_fvert + "∙" + env.γ_pw + "∙" + gamma_fw + " = " + Math.Round(Q_w02, 2) + " Н - Расчетная ветровая нагрузка на конструкцию опоры (ПУЭ 2.5.63)");
                pdf.WriteLn("M_[02] = Q_[w02]∙H/2 = " + Q_w02 + "∙" + pole.H + "/2 = " + Math.Round(M_02, 2) + " Н∙м - Момент от ветровой нагрузки на стойку");

                pdf.WriteLn("\nИтерационно увеличиваем пролет до тех пор пока момент от нагрузок не будет приближенно равен моменту стойки:");
            }
            double prevM_r2 = 0;
            double prevM_w2 = 0;
            double prevM_p2 = 0;
            double M_w2 = 0;
            double M_p2 = 0;
            double L_ves3 = 0;
            L = 0;
            L_ves = 0;
            double M_r2 = 0;
            // Same stepping rule as the first loop: windSpan2 and L_ves3 end up holding the last
            // step whose total stayed below Mст.
            while (pole.Mст > M_r2)
            {
                windSpan2 = L;
                prevM_r2 = M_r2;
                prevM_w2 = M_w2;
                prevM_p2 = M_p2;
                L_ves3 = L_ves;
                L += step;
                L_ves = 1.25 * L;
                M_w2 = 0;
                M_p2 = 0;
                foreach (Feeder feeder in variant.Feeders)
                {
                    foreach (Conductor conductor in feeder.Conductors)
                    {
                        // Pwгн gives the wind load on the iced conductor for the trial span.
                        double P_w0н_гол = conductor.Pwгн(env, L);
                        double P_w0_оп_гол = P_w0н_гол * gamma_fvert * env.γ_pw * gamma_fw;
                        M_w2 += P_w0_оп_гол * L * conductor.H;
                        double m_g = conductor.Mass * env.g * gamma_fvesConds;
                        // The ice load per metre is scaled by the ice reliability factor, the two
                        // ice factors from env and the working-condition factor of 1.
                        double P_гон = conductor.Pгн(env) * gamma_fgol * env.γ_pг * env.γ_fг * gamma_dcoef;
                        double Shoulder = Engine.GetShoulder(pole.H, pole.f, conductor.Offset_X, conductor.H);
                        // Ice weight is added to conductor weight, and both act over the weight
                        // span on the same lever arm.
                        M_p2 += (m_g + P_гон) * L_ves * Shoulder;
                    }
                }
                M_r2 = (M_w2 + M_p2 + M_02 + M3 + M_b2);

            }
            if (writeToPDF)
            {
                // As in the first mode, the values printed are those of the reported step.
                pdf.WriteLn("L = " + Math.Round(windSpan2, pr) + " м - ожидаемая величина пролета");
                pdf.WriteLn("L_[вес] = 1,25∙L = 1,25∙" + Math.Round(windSpan2, pr) + " = " + Math.Round(L_ves3, pr) + " м - Весовой пролет с 25% запасом на рельеф местности\n");
                pdf.WriteHeader("Моменты от ветровой и весовой нагрузки:", 3);
                foreach (Feeder feeder in variant.Feeders)
                {
                    foreach (Conductor conductor in feeder.Conductors)
                    {
                        double P_w0н = conductor.Pwгн(env, windSpan2);
                        double P_w0_оп = P_w0н * gamma_fvert * env.γ_pw * gamma_fw;
                        double m_g = conductor.Mass * env.g * gamma_fvesConds;
                        double P_гон = conductor.Pгн(env) * gamma_fgol * env.γ_pг * env.γ_fг * gamma_dcoef;
                        double Shoulder = Engine.GetShoulder(pole.H, pole.f, conductor.Offset_X, conductor.H);
                        double P_wresult = P_w0_оп * windSpan2 * conductor.H;
                        double P_mresult = (m_g + P_гон) * L_ves3 * Shoulder;
                        pdf.WriteLn("\n" + feeder.Number + ", " + conductor.Name);
                        pdf.WriteLn("P_[wгн] = a_[wг]∙k_[l]∙k_[w]∙C_[xг]∙W_[г]∙(d + 2∙k_[i]∙k_[d]∙b_[у])∙sin²φ = " + conductor.a_w(env.Wг) + "∙" + conductor.k_l(windSpan2) + "∙" + env.k_w + "∙" + conductor.Cxг + "∙" + env.Wг + "∙(" + conductor.Diam + " + 2∙" + env.k_i + "∙" + env.k_d + "∙" + env.Bу + ")∙" + Math.Pow(Math.Sin(env.φ), 2) + " = " + Math.Round(P_w0н, 2) + " Н/м - Нормативная нагрузка от ветра при гололеде (ПУЭ 2.5.52)");
                        pdf.WriteLn("P_[wг_оп] = P_[wгн]∙γ_[nw]∙γ_[pw]∙γ_[fw_оп] = " + Math.Round(P_w0н, 2) + "∙" + gamma_fvert + "∙" + env.γ_pw + "∙" + gamma_fw + " = " + Math.Round(P_w0_оп, 2) + " Н/м - Расчетная ветровая нагрузка на " + conductor.Name + ", воспринимаемая опорой (ПУЭ 2.5.62)");
                        pdf.WriteLn("P_[п] = m∙g∙γ_[fвес1] = " + conductor.Mass + "∙" + Math.Round(env.g, pr) + "∙" + gamma_fvesConds + " = " + Math.Round(m_g, pr) + " Н/м - Расчетная нагрузка на опору ВЛ от веса " + conductor.Name + " (ПУЭ 2.5.69)");
                        pdf.WriteLn("P_[го] = P_[гн]∙γ_[nг]∙γ_[pг]∙γ_[fг]∙γ_[d_оп] = " + Math.Round(conductor.Pгн(env), 2) + "∙" + gamma_fgol + "∙" + env.γ_pг + "∙" + env.γ_fг + "∙" + gamma_dcoef + " = " + Math.Round(P_гон, 2) + " Н/м - Расчетная линейная гололедная нагрузка на 1 м " + conductor.Name + ", воспринимаемая опорами (ПУЭ 2.5.65)");
                        pdf.WriteLn("F = " + Math.Round(Shoulder, pr) + " м - Плечо от весовой нагрузки " + conductor.Name + " на прогибе опоры");
                        pdf.WriteLn("M_[wг] = P_[wг_оп]∙L∙H = " + Math.Round(P_w0_оп, pr) + "∙" + Math.Round(windSpan2, pr) + "∙" + conductor.H + " = " + Math.Round(P_wresult, pr) + " Н∙м - Момент от ветровой нагрузки на " + conductor.Name + ", воспринимаемый опорой");
                        pdf.WriteLn("M_[пг] = (P_[п]+P_[го])∙L_[вес]∙F = (" + Math.Round(m_g, pr) + "+" + Math.Round(P_гон, pr) + ")∙" + Math.Round(L_ves3, pr) + "∙" + Math.Round(Shoulder, pr) + " = " + Math.Round(P_mresult, pr) + " Н∙м - Момент от весовой нагрузки " + conductor.Name + ", воспринимаемый опорой");
                    }
                }
                pdf.WriteLn("\nM_[р2] = ΣM_[wг] + ΣM_[пг] + M_[02] + M_[g] + ΣM_[b] = " + Math.Round(prevM_w2, pr) + " + " + Math.Round(prevM_p2, pr) + " + " + Math.Round(M_02, pr) + " + " + Math.Round(M3, pr) + " + " + Math.Round(M_b2, pr) + " = " + Math.Round(prevM_r2, pr) + " Н∙м - Суммарный момент, действующий на стойку");
                pdf.WriteLn("L_[в2] = " + Math.Round(windSpan2, pr) + " м - Ветровой пролёт в режиме ветра Wг с гололедом");
                pdf.WriteHeader("Итого ветровой пролёт:", pr);

                pdf.WriteLn("L_[в] = min(L_[в1]; L_[в2]) = min(" + Math.Round(windSpan1, pr) + "; " + Math.Round(windSpan2, pr) + ") = " + Math.Round(Math.Min(windSpan1, windSpan2), pr) + " м");
            }

            // The smaller span governs, because the pole must hold in both modes.
            return Math.Min(windSpan1, windSpan2);
        }

        /// <summary>
        /// Returns sqrt((l − x)³ / (l³/σ² + 24x/γ²)), where l is the branch span, x the support
        /// shift, γ the state's γ and σ its stress. With x = 0 it reduces to sqrt(l³/(l³/σ²)) = σ.
        /// </summary>
        private static double Reduction(double l, double x, double γ, double σ)
        {
            return Math.Sqrt((Math.Pow(l - x, 3)) / ((Math.Pow(l, 3)) / Math.Pow(σ, 2) + 24 * x / Math.Pow(γ, 2)));
        }

        /// <summary>
        /// Gives the horizontal position of point (x, y) once a pole of height y0 has leaned so its
        /// top moves sideways by f0. The tilt has sine f0/y0 and cosine f/y0. Example: y0 = 10, f0
        /// = 0.6 gives f ≈ 9.982; the point (0.3, 8) maps to (0.6·8 + 0.3·9.982)/10 ≈ 0.78 m.
        /// </summary>
        private static double GetShoulder(double y0, double f0, double x, double y)
        {
            double f = Math.Sqrt(Math.Pow(y0, 2)
            - Math.Pow(f0, 2));
            return (f0 * y + x * f) / y0;
        }
        /// <summary>
        /// Вычисляет габаритный пролет проводника для заданного варианта и климатических условий с полным выводом расчетов в PDF. 
        /// </summary>
        /// <param name="climat">Климатические условия</param>
        /// <param name="conductor">Проводник</param>
        /// <param name="variant">Вариант с описанной ВЛ</param>
        /// <param name="pdf">Экземпляр обертки PDF-документа для вывода</param>
        /// <returns>Габаритный пролет проводника</returns>
        public static double ComputeClearanceSpan(LineEnvironment climat, Conductor conductor, Variant variant, OutPDF pdf, bool writeToPDF)
        {
            // Membership is tested with Equals against every conductor of every feeder, and stays
            // true once found.
            bool exists = false;
            foreach (Feeder feeder in variant.Feeders)
            {
                foreach (Conductor cond in feeder.Conductors)
                {
                    if (cond.Equals(conductor))
                        exists = true;
                }
            }
            // This error line is written even when writeToPDF is false, and 0 is returned as the
            // span.
            if (!exists)
            {
                pdf.WriteLn("Ошибка: " + conductor.Name + " не содержится в рассматриваемом варианте");
                return 0;
            }
            double L = 0;
            double step = 1;
            double gamma_fvert = γ_nw(variant);
            double gamma_fgol = γ_nг(variant);
            // The allowed sag is the suspension height minus the clearance for
            // climat.typeOfTerrain. This is why CalculateSpansTable gets different results for its
            // populated and unpopulated copies.
            double f_max = conductor.H - conductor.GetClearance(climat.typeOfTerrain);
            double maxSag = 0;
            double maxsag2 = 0;
            double prevstep = 0;
            // Example: with f_max = 2.5 m, if 60 m gives a sag of 2.45 and 61 m gives 2.52, the
            // loop stops with L = 60 and maxSag = 2.45. If f_max ≤ 0, the loop is skipped and L =
            // 0.
            while (f_max > maxsag2)
            {
                maxSag = maxsag2;
                L = prevstep;
                prevstep += step;
                // The same span is passed as both span arguments, and the empty list means no
                // mounting temperatures are evaluated.
                maxsag2 = conductor.Calculate(prevstep, prevstep, climat, gamma_fvert, gamma_fgol, new List<double>(), pdf, false).MaxSag;
            }

            if (writeToPDF)
            {
                pdf.document.AddSection().PageSetup.Orientation = Orientation.Portrait;
                pdf.WriteHeader("Расчет габаритного пролета", 1);
                pdf.WriteLn(conductor.Name);
                pdf.WriteLn("f_[max] = h - Г = " + conductor.H + " - " + conductor.GetClearance(climat.typeOfTerrain) + " = " + f_max + " м - Допустимая стрела провеса");
                pdf.WriteLn("γ_[nw] = " + gamma_fvert + " - Коэффициент надежности по ответственности (для расчета ветровой нагрузки)(ПУЭ 2.5.54)");
                pdf.WriteLn("γ_[nг] = " + gamma_fgol + " - Коэффициент надежности по ответственности (для расчета гололедной нагрузки)(ПУЭ 2.5.55)");
                pdf.WriteLn("Численным методом подбираем пролет до тех пор, пока расчетная стрела провеса не будет равна допустимой.");
                pdf.WriteLn("L_[габ.] = L_[прив.] = " + Math.Round(L, 2) + " м - Ожидаемая величина пролета");
                // The earlier silent run only found L; this second call at L with writeToPDF true
                // prints the detailed calculation for that span.
                conductor.Calculate(L, L, climat, gamma_fvert, gamma_fgol, new List<double>(), pdf, true);
                pdf.WriteHeader("Итого габаритный пролёт:", 3);
                pdf.WriteLn("L_[габ.] = " + Math.Round(L, 2) + " м");
                pdf.WriteLn("f = " + Math.Round(maxSag, 2) + " м - Максимальная стрела провеса в габаритном пролете");
            }
            return L;
        }


        /// <summary>
        /// Рассчитывает и формирует в PDF габаритные пролеты для всех уникальных проводников ВЛ входящих в рассматриваемый вариант с полным выводом расчетов
        /// </summary>
        /// <param name="climat">Климатические условия</param>
        /// <param name="variant">Вариант с описанной ВЛ</param>
        /// <param name="pdf">Экземпляр обертки PDF-документа для вывода</param>
        public static void ComputeAllUniqueClearanceSpans(LineEnvironment climat, Variant variant, OutPDF pdf)
        {
            List<Conductor> uniqueConductors = GetUniqueConductors(variant);
            foreach (Conductor conductor in uniqueConductors)
            {
                Engine.ComputeClearanceSpan(climat, conductor, variant, pdf, true);
            }
        }
        /// <summary>
        /// Возвращает коэффициент надежности по ответственности (для расчета ветровой нагрузки) для заданного варианта ВЛ
        /// </summary>
        /// <param name="variant">Вариант ВЛ</param>
        /// <returns>Коэффициент по ПУЭ</returns>
        /// <exception cref="Exception">При количестве фидеров равном нулю</exception>
        public static double γ_nw(Variant variant)
        {
            Conductor.voltage voltageInVariant = Conductor.voltage.LV;
            foreach (Feeder feedr in variant.Feeders)
            {
                if (feedr.Voltage == Conductor.voltage.MV)
                    voltageInVariant = Conductor.voltage.MV;
            }
            int feedersQty = 0;
            foreach (Feeder feedr in variant.Feeders)
            {
                if (feedr.Voltage == voltageInVariant)
                    feedersQty++;
            }
            // The count can be zero only if no feeder has the chosen voltage, for instance when
            // the variant has no feeders.
            if (feedersQty == 0)
            {
                throw new Exception("feedersQty = 0");
            }
            if (voltageInVariant == Conductor.voltage.LV)
            {
                if (feedersQty == 1)
                    return 0.8;
                else
                    return 1;
            }
            else
            {
                if (feedersQty == 1)
                    return 1;
                else
                    return 1.1;
            }

        }
        /// <summary>
        /// Возвращает коэффициент надежности по ответственности (для расчета гололедной нагрузки) для заданного варианта ВЛ
        /// </summary>
        /// <param name="variant">Вариант ВЛ</param>
        /// <returns>Коэффициент по ПУЭ</returns>
        /// <exception cref="Exception">При количестве фидеров равном нулю</exception>
        public static double γ_nг(Variant variant)
        {
            Conductor.voltage voltageInVariant = Conductor.voltage.LV;
            foreach (Feeder feedr in variant.Feeders)
            {
                if (feedr.Voltage == Conductor.voltage.MV)
                    voltageInVariant = Conductor.voltage.MV;
            }
            int feedersQty = 0;
            foreach (Feeder feedr in variant.Feeders)
            {
                if (feedr.Voltage == voltageInVariant)
                    feedersQty++;
            }
            if (feedersQty == 0)
            {
                throw new Exception("feedersQty = 0");
            }
            if (voltageInVariant == Conductor.voltage.LV)
            {
                if (feedersQty == 1)
                    return 0.9;
                else
                    return 1.2;
            }
            else
            {
                if (feedersQty == 1)
                    return 1;
                else
                    return 1.3;
            }

        }
        /// <summary>
        /// Создает таблицу-каркас для заполнения данными о расчетах уст. режимов, формируя шапку
        /// </summary>
        /// <param name="climat">Климатические условия</param>
        /// <param name="allsum">Общее количество колонок в таблице</param>
        /// <param name="rowsCount">Общее количество строк в таблице</param>
        /// <param name="plas">Температуры для которых нужно расчитать стрелу</param>
        /// <param name="pdf">Экземпляр обертки PDF-документа для вывода</param>
        /// <returns></returns>
        private static Table CreatePDFTable(LineEnvironment climat, int allsum, int rowsCount, List<double> plas, OutPDF pdf)
        {
            Table table = pdf.document.LastSection.AddTable();
            table.Borders.Style = BorderStyle.Single;
            table.AddColumn(Unit.FromMillimeter(15));
            table.AddColumn(Unit.FromMillimeter(15));
            // The remaining 239 mm is split evenly; e.g. allsum = 23 gives 239/21 ≈ 11.38 mm per
            // column.
            Unit firstCols = ((float)Unit.FromMillimeter(269) - (float)table.Columns[0].Width - (float)table.Columns[1].Width) / (allsum - 2);
            for (int i = 2; i < allsum; i++)
            {
                table.AddColumn(firstCols);
            }
            for (int i = 0; i < rowsCount; i++)
            {
                table.AddRow();
            }

            table.Rows[0].Height = Unit.FromMillimeter(6);
            // The span label covers both header rows.
            table.Rows[0].Cells[0].MergeDown = 1;
            table.Rows[0].Cells[0].AddParagraph("Пролет, м");
            // The tension group covers cells 1–7, the mode column and six modes, and the sag group
            // starts at cell 8; this matches tensionColsQty = 7 in CalculateSagsTable.
            table.Rows[0].Cells[1].MergeRight = 6;
            table.Rows[0].Cells[1].AddParagraph("Тяжение проводника, Н").Format.Alignment = ParagraphAlignment.Center;
            // Merging allsum − 9 cells to the right of cell 8 ends the sag header at the last
            // column, allsum − 1.
            table.Rows[0].Cells[8].MergeRight = allsum - 9;
            table.Rows[0].Cells[8].AddParagraph("Стрелы провеса, м, при температуре, °C").Format.Alignment = ParagraphAlignment.Center;

            table.Rows[1].Cells[1].AddParagraph("Режим");
            table.Rows[1].Cells[2].AddParagraph("ВГ");
            table.Rows[1].Cells[3].AddParagraph("В");
            table.Rows[1].Cells[4].AddParagraph($"{climat.tг}Г");
            // The format "+#;-#;0" prints a plus sign on positive values, a minus on negative ones
            // and a bare 0 for zero, e.g. 40 → "+40", −5 → "-5".
            table.Rows[1].Cells[5].AddParagraph($"tmin\n{climat.tmin:+#;-#;0}");
            table.Rows[1].Cells[6].AddParagraph($"tсг\n{climat.tсг:+#;-#;0}");
            table.Rows[1].Cells[7].AddParagraph($"tmax\n{climat.tmax:+#;-#;0}");

            // The first sag column is labelled tmin without the sign format. The mounting
            // temperatures follow from cell 9, which lines up with the mounting-sag cells.
            table.Rows[1].Cells[8].AddParagraph($"{climat.tmin}");
            for (int k = 0; k < plas.Count(); k++)
            {
                table.Rows[1].Cells[k + 9].AddParagraph($"{plas[k]:+#;-#;0}");
            }

            table.Rows[1].Cells[plas.Count() + 9].AddParagraph($"{climat.tmax:+#;-#;0}");
            // The last two headers sit at plas.Count + 9 and plas.Count + 10, which equal allsum −
            // 2 and allsum − 1.
            table.Rows[1].Cells[plas.Count() + 10].AddParagraph($"{climat.tг:+#;-#;0}Г");
            return table;
        }
        /// <summary>
        /// Возвращает список уникальных проводников входящих в заданный вариант ВЛ
        /// </summary>
        /// <param name="variant">Вариант ВЛ</param>
        /// <returns></returns>
        private static List<Conductor> GetUniqueConductors(Variant variant)
        {
            List<Conductor> uniqueConds = new List<Conductor>();
            foreach (Feeder feedr in variant.Feeders)
            {
                foreach (Conductor Cond in feedr.Conductors)
                {
                    if (uniqueConds.Where(n => n.Name == Cond.Name && n.Tн == Cond.Tн && n.H == Cond.H).Count() == 0)
                    {
                        uniqueConds.Add(Cond);
                    }
                }
            }
            return uniqueConds;
        }
    }
}
