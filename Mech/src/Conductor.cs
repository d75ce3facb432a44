/*
 * Computes the mechanical state of an overhead line conductor from its physical data and a
 * LineEnvironment of climate coefficients. Calculate first derives the normative and design loads
 * per metre. It divides them by the cross-section S to get specific loads, and takes the larger
 * wind case as the maximum-load regime. It then tries up to three reference regimes in turn,
 * solving the conductor state equation with findRoot, and keeps the first whose derived stresses
 * stay within the allowed limits. From that reference it solves each standard climate combination
 * and each mounting temperature for stress, tension and sag, optionally writing every step to the
 * OutPDF report.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mech
{
    public class Conductor
    {
        /// <summary>
        /// Reference regimes Calculate can start the state equation from: lowest temperature,
        /// maximum load or annual average temperature. The value unknown means none of them passed
        /// its checks.
        /// </summary>
        private enum initialMode { tminMode, pmaxMode, aatMode, unknown }
        /// <summary>
        /// Static, so one value is shared by every Conductor. Calculate resets it to unknown before
        /// choosing a regime and reads it in the switch that follows the selection.
        /// </summary>
        private static initialMode mode = initialMode.unknown;
        public string Name { get; set; }
        /// <summary>
        /// Диаметр провода/кабеля [м]
        /// </summary>
        public double Diam { get; set; }
        /// <summary>
        /// Масса провода/кабеля [кг/м]
        /// </summary>
        public double Mass { get; set; }
        /// <summary>
        /// Сечение провода/кабеля [мм²]
        /// </summary>
        public double S { get; set; }
        /// <summary>
        /// Модуль упругости провода/кабеля [Н/мм²] или [МПа]
        /// </summary>
        public double E { get; set; }
        /// <summary>
        /// Коэффициент температурного линейного удлинения провода/кабеля [1/°C]
        /// </summary>
        public double α { get; set; }
        /// <summary>
        /// Коэффициент лобового сопротивления. Безразмерная величина.
        /// </summary>
        public double Cx {
            // LV gives 1.1. For MV the value depends on diameter: Diam 0.015 gives 1.2 and Diam
            // 0.02 gives 1.1, because the comparison includes the boundary.
            get {
                if (Voltage == voltage.LV)
                {
                    return 1.1;
                }
                else
                {
                    if (Diam >= 0.02) return 1.1;
                    else return 1.2;
                }
            }
        }
        /// <summary>
        /// Коэффициент лобового сопротивления при гололеде. Безразмерная величина.
        /// </summary>
        public double Cxг {
            // Used for the iced-wind load. Unlike Cx it ignores the diameter, giving 1.1 for LV
            // and 1.2 for MV.
            get {
                if (Voltage == voltage.LV) return 1.1;
                else return 1.2;
            }
        }
        /// <summary>
        /// Допускаемое тяжение в режиме наибольшей нагрузки [Н]
        /// </summary>
        public double Tmax { get; set; }
        /// <summary>
        /// Stress getters divide a tension in N by S, so their unit follows the unit S is given in.
        /// The report treats S as m² and scales by 10⁶ to show mm².
        /// </summary>
        public double σ_max {
            get {
                return Tmax / S;
            }
        }
        /// <summary>
        /// Допускаемое тяжение при среднегодовой температуре и без дополнительной нагрузки [Н]
        /// </summary>
        public double T_max_сг { get; set; }
        public double σ_max_сг {
            get {
                return T_max_сг / S;
            }
        }
        /// <summary>
        /// Допускаемое тяжение при среднегодовой температуре с учетом вибрации [Н]
        /// </summary>
        public double T_max_сг_вибр { get; set; }
        public double σ_max_сг_вибр {
            get {
                return T_max_сг_вибр / S;
            }
        }
        /// <summary>
        /// Допускаемое тяжение при самой низкой температуре и при отсутствии внешних сил [Н]
        /// </summary>
        public double Tн { get; set; }
        /// <summary>
        /// Удельное тяжение для режима низшей температуры [Н/м²]
        /// </summary>
        public double σ_н {
            get {
                return Tн / S;
            }
        }
        /// <summary>
        /// Допускаемое тяжение в эксплуатационных режимах [Н]
        /// </summary>
        public double T_p_доп {
            // The smaller limit governs; Tmax 10000 and Tн 8000 give 8000 N. Its stress σ_p_доп is
            // the starting stress of the tmin and maximum-load reference regimes.
            get {
                return Math.Min(Tmax, Tн);
            }
        }
        /// <summary>
        /// Допускаемое тяжение в режиме среднегодовой температуры [Н]
        /// </summary>
        public double T_сг_доп {
            get {
                // Smallest of the two annual-average limits and the lowest-temperature limit. Its
                // stress σ_сг_доп is the ceiling checked at the annual average temperature and the
                // starting stress of the third reference regime.
                return Math.Min(T_max_сг_вибр, Math.Min(T_max_сг, Tн));
            }
        }
        /// <summary>
        /// Stress limits derived from the tension limits; the state equation works with these
        /// rather than with tensions.
        /// </summary>
        public double σ_p_доп {
            get {
                return T_p_доп / S;
            }
        }
        public double σ_сг_доп {
            get {
                return T_сг_доп / S;
            }
        }
        /// <summary>
        /// Высота подвеса опор [м]
        /// </summary>
        public double H { get; set; }
        /// <summary>
        /// Смещение точки подвеса провода/кабеля относительно опоры по горизонтали [м]
        /// </summary>
        public double Offset_X { get; set; }
        /// <summary>
        /// Класс напряжения
        /// </summary>
        public voltage Voltage { get; set; }
        /// <summary>
        /// LV changes three coefficients: Cx and Cxг become 1.1, and k_l becomes 1 for any span.
        /// </summary>
        public enum voltage { LV, MV }
        /// <summary>
        /// Допустимое провисание в пролете [м]
        /// </summary>
        public double Clearance_pop { get; set; }
        /// <summary>
        /// Допустимое провисание между пролетами [м]
        /// </summary>
        public double Clearance_unpop { get; set; }

        /// <summary>
        /// Leaves every value at its default zero. The stress getters divide by S, so S must be set
        /// before they are read.
        /// </summary>
        internal Conductor() { }
        /// <param name="diameter">Диаметр провода/кабеля [м]</param>
        /// <param name="mass">Масса провода/кабеля [кг/м]</param>
        /// <param name="cross_section">Сечение провода/кабеля [мм²] или [м²]</param>
        /// <param name="elastic_module">Модуль упругости провода/кабеля [кПа] или [Н/мм²] или [МПа]</param>
        /// <param name="tmax"> Допускаемое тяжение в режиме наибольшей нагрузки [Н]</param>
        /// <param name="tmax_annual"> Допускаемое тяжение при среднегодовой температуре [Н]</param>
        /// <param name="tmax_annual_vib"> Допускаемое тяжение при среднегодовой температуре с учетом вибрации [Н]</param>
        /// <param name="ceilingTension"> Допускаемое тяжение при самой низкой температуре и при отсутствии внешних сил [Н]</param>
        /// <param name="height"> Высота подвеса опор [м]</param>
        /// <param name="voltage"> Класс напряжения</param>
        /// <param name="clearance_pop"> Допустимое провисание в пролете [м]</param>
        /// <param name="clearance_unpop"> Допустимое провисание между пролетами [м]</param>
        /// <param name="offsetX">Смещение точки подвеса провода/кабеля относительно опоры по горизонтали [м]</param>
        public Conductor(string name, double diameter, double mass, double cross_section, double elastic_module, double alpha, double tmax, double tmax_annual,
            double tmax_annual_vib, double ceilingTension, double height, voltage voltage, double clearance_pop, double clearance_unpop, double offsetX)
        {
            // Values are stored exactly as passed, with no range checks or unit conversion, so the
            // caller must keep units consistent with what Calculate expects.
            Name = name;
            Diam = diameter;
            Mass = mass;
            S = cross_section;
            E = elastic_module;
            α = alpha;
            Tmax = tmax;
            T_max_сг = tmax_annual;
            T_max_сг_вибр = tmax_annual_vib;
            Tн = ceilingTension;
            H = height;
            Voltage = voltage;
            Clearance_pop = clearance_pop;
            Clearance_unpop = clearance_unpop;
            Offset_X = offsetX;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <param name="Lpr">Приведенный пролет [м]</param>
        /// <param name="L">Пролет [м]</param>
        /// <param name="cc">Район по гололеду</param>
        /// <param name="γ_nw">Коэффициент надежности при ветровых нагрузках (Если не указано, берется из cc.Ynw)</param>
        /// <param name="γ_nг">Коэффициент надежности при гололедных нагрузках (Если не указано, берется из cc.Yng)</param>
        /// <param name="temperatures">Дополнительные климатические условия для расчета при монтаже (Например для температур: -5°C, -10°C)</param>
        /// <param name="pdf">Выходной файл</param>
        /// <param name="writeToPDF">Записывать в выходной файл или нет</param>
        /// <returns>Возвращает результат расчета - провис провода и пр.</returns>
        public Mech.Result Calculate(double Lпр, double L, LineEnvironment cc, double γ_nw, double γ_nг, List<double> temperatures, OutPDF pdf, bool writeToPDF)
        {
            // Number of decimals used only when printing; all calculations use unrounded values.
            int p = 2;
            // These coefficients are only printed here; Pw0н and Pwгн compute them again through
            // a_w.
            if (writeToPDF) pdf.WriteLn($"a_[w0] = {a_w(cc.W0)} - Коэффициент, учитывающий неравномерность ветрового давления по пролету ВЛ (ПУЭ 2.5.52).");
            if (writeToPDF) pdf.WriteLn($"a_[wг] = {a_w(cc.Wг)} - Коэффициент, учитывающий неравномерность ветрового давления по пролету ВЛ (ПУЭ 2.5.52).");

            // Normative loads per metre of conductor, before reliability and other coefficients
            // are applied.
            var Pгн = this.Pгн(cc);
            var Pw0н = this.Pw0н(cc, Lпр);
            var Pwгн = this.Pwгн(cc, Lпр);
            if (writeToPDF)
            {
                pdf.WriteHeader("Нормативные нагрузки:", 3);
                pdf.WriteLn("2) От гололеда (ПУЭ 2.5.53):");
                pdf.WriteLn($"\tP^[н]_[г] = π∙k_[i]∙k_[d]∙b_[э]∙(d + k_[i]∙k_[d]∙b_[э])∙ρ∙g = π∙{cc.k_i}∙{cc.k_d}∙{cc.Bэ}∙({Diam} + {cc.k_i}∙{cc.k_d}∙{cc.Bэ})∙{cc.ρ}∙{cc.g} = {Math.Round(Pгн, p)} Н/м.");
                pdf.WriteLn("4) От ветра без гололеда (ПУЭ 2.5.52):");
                pdf.WriteLn($"\tP^[н]_[w] = a_[w0]∙k_[l]∙k_[w]∙C_[x]∙W_[0]∙d∙sin²φ = {a_w(cc.W0)}∙{k_l(Lпр)}∙{cc.k_w}∙{Cx}∙{cc.W0}∙{Diam}∙sin²(π/2) = {Math.Round(Pw0н, p)} Н/м.");
                pdf.WriteLn("5) От ветра при гололеде (ПУЭ 2.5.52):");
                pdf.WriteLn($"\tP^[н]_[wг] = a_[wг]∙k_[l]∙k_[w]∙C_[xг]∙W_[г]∙(d + 2∙k_[i]∙k_[d]∙b_[у])∙sin²φ = {a_w(cc.Wг)}∙{k_l(Lпр)}∙{cc.k_w}∙{Cxг}∙{cc.Wг}∙({Diam} + 2∙{cc.k_i}∙{cc.k_d}∙{cc.Bу})∙sin²(π/2) = {Math.Round(Pwгн, p)} Н/м.");
            }
            // Own weight per metre: mass per metre times the gravity value from cc.
            double P1 = Mass * cc.g;
            // The design ice load scales the normative value by the caller's γ_nг and the ice
            // coefficients from cc. P3 then adds it to the own weight.
            double Pг = Pгн * γ_nг * cc.γ_pг * cc.γ_fг * cc.γ_d;
            double P3 = P1 + Pг;
            // Both wind loads use the same caller-supplied γ_nw together with the wind
            // coefficients from cc.
            double Pw0 = Pw0н * γ_nw * cc.γ_pw * cc.γ_fw;
            double Pwг = Pwгн * γ_nw * cc.γ_pw * cc.γ_fw;
            // Weight acts vertically and wind horizontally, so the combined loads are vector sums;
            // P1 3 and Pw0 4 give P6 5 N/m.
            double P6 = Math.Sqrt(Math.Pow(P1, 2) + Math.Pow(Pw0, 2));
            double P7 = Math.Sqrt(Math.Pow(P3, 2) + Math.Pow(Pwг, 2));
            if (writeToPDF)
            {
                pdf.WriteHeader("Расчетные нагрузки:", 3);
                pdf.WriteLn("1) От собственного веса:");
                pdf.WriteLn($"\tP_[1] = m∙g = {Mass}∙{cc.g} = {Math.Round(P1, p)} Н/м.");
                pdf.WriteLn("2) Расчетная линейная гололедная нагрузка (ПУЭ 2.5.55):");
                pdf.WriteLn($"\tP_[г] = P^[н]_[г]∙γ_[nг]∙γ_[pг]∙γ_[fг]∙γ_[d] = {Math.Round(Pгн, p)}∙{γ_nг}∙{cc.γ_pг}∙{cc.γ_fг}∙{cc.γ_d} = {Math.Round(Pг, p)} Н/м.");
                pdf.WriteLn("3) От веса провода/кабеля, покрытого гололедом:");
                pdf.WriteLn($"\tP_[3] = P_[1]+P_[г] = {Math.Round(P1, p)}+{Math.Round(Pг, p)} = {Math.Round(P3, p)} Н/м.");
                pdf.WriteLn("4) Расчетная ветровая нагрузка без гололеда (ПУЭ 2.5.54):");
                pdf.WriteLn($"\tP_[w0] = P^[н]_[w0]∙γ_[nw]∙γ_[pw]∙γ_[fw] = {Math.Round(Pw0н, p)}∙{γ_nw}∙{cc.γ_pw}∙{cc.γ_fw} = {Math.Round(Pw0, p)} Н/м.");
                pdf.WriteLn("5) Расчетная ветровая нагрузка при гололеде(ПУЭ 2.5.54):");
                pdf.WriteLn($"\tP_[wг] = P_[wгн]∙γ_[nw]∙γ_[pw]∙γ_[fw] = {Math.Round(Pwгн, p)}∙{γ_nw}∙{cc.γ_pw}∙{cc.γ_fw} = {Math.Round(Pwг, p)} Н/м.");
                pdf.WriteLn("6) От веса провода и давления ветра на провод, свободный от гололеда:");
                pdf.WriteLn($"\tP_[6] = √(P_[1]^[2]+P_[w0]^[2]) = √({Math.Round(P1, p)}^[2]+{Math.Round(Pw0, p)}^[2]) = {Math.Round(P6, p)} Н/м.");
                pdf.WriteLn("7) От веса провода с гололедом и давления ветра на него:");
                pdf.WriteLn($"\tP_[7] = √(P_[3]^[2]+P_[wг]^[2]) = √({Math.Round(P3, p)}^[2]+{Math.Round(Pwг, p)}^[2]) = {Math.Round(P7, p)} Н/м.");
            }
            // Specific loads are load per metre divided by the cross-section; these γ values are
            // what the state equation takes.
            double γ_1 = P1 / S;
            double γ_г = Pг / S;
            double γ_3 = P3 / S;
            double γ_w0 = Pw0 / S;
            double γ_wг = Pwг / S;
            double γ_Pa6 = P6 / S;
            double γ_Pa7 = P7 / S;
            if (writeToPDF)
            {
                pdf.WriteHeader("Удельные нагрузки:", 3);
                // The report multiplies S by 10⁶ and divides γ by 10⁶, which shows the values per
                // mm² when S is held in m².
                pdf.WriteLn($"1) γ_[1] = P_[1]/S = {Math.Round(P1, p)}/{S * 1000000} = {Math.Round(γ_1 / 1000000, p)} Н/(м∙мм^[2])");
                pdf.WriteLn($"2) γ_[г] = P_[г]/S = {Math.Round(Pг, p)}/{S * 1000000} = {Math.Round(γ_г / 1000000, p)} Н/(м∙мм^[2])");
                pdf.WriteLn($"3) γ_[3] = P_[3]/S = {Math.Round(P3, p)}/{S * 1000000} = {Math.Round(γ_3 / 1000000, p)} Н/(м∙мм^[2])");
                pdf.WriteLn($"4) γ_[w0] = P_[w0]/S = {Math.Round(Pw0, p)}/{S * 1000000} = {Math.Round(γ_w0 / 1000000, p)} Н/(м∙мм^[2])");
                pdf.WriteLn($"5) γ_[wг] = P_[wг]/S = {Math.Round(Pwг, p)}/{S * 1000000} = {Math.Round(γ_wг / 1000000, p)} Н/(м∙мм^[2])");
                pdf.WriteLn($"6) γ_[6] = P_[6]/S = {Math.Round(P6, p)}/{S * 1000000} = {Math.Round(γ_Pa6 / 1000000, p)} Н/(м∙мм^[2])");
                pdf.WriteLn($"7) γ_[7] = P_[7]/S = {Math.Round(P7, p)}/{S * 1000000} = {Math.Round(γ_Pa7 / 1000000, p)} Н/(м∙мм^[2])");
            }
            double tres, γres;
            // The larger combined specific load sets the maximum-load regime and its temperature.
            // On a tie the iced case γ_7 with cc.tг is chosen.
            if (γ_Pa6 > γ_Pa7)
            {
                tres = cc.tw0;
                γres = γ_Pa6;
                if (writeToPDF)
                {
                    pdf.WriteHeader("Определим какой из режимов 6 или 7 будет режимом наибольшей нагрузки:", 3);
                    pdf.WriteLn($"γ_[6] > γ_[7]");
                    pdf.WriteLn($"t_[pmax] = t_[w0] = {cc.tw0} °C");
                    pdf.WriteLn($"γ_[pmax] = γ_[6] = {Math.Round(γ_Pa6 / 1000000, p)} Н/(м∙мм^[2])");
                }
            }
            else
            {
                tres = cc.tг;
                γres = γ_Pa7;
                if (writeToPDF)
                {
                    pdf.WriteHeader("Определим какой из режимов 6 или 7 будет режимом наибольшей нагрузки:", 3);
                    pdf.WriteLn($"γ_[7] > γ_[6]");
                    pdf.WriteLn($"t_[pmax] = t_[г] = {cc.tг} °C");
                    pdf.WriteLn($"γ_[pmax] = γ_[7] = {Math.Round(γ_Pa7 / 1000000, p)} Н/(м∙мм^[2])");
                }
            }
            if (writeToPDF)
            {
                pdf.WriteHeader("Допустимое тяжение в режимах наибольшей нагрузки и низшей температуры:", 3);
                pdf.WriteLn($"T_[p_доп] = min(T_[max], T_[н]) = min({Tmax}, {Tн}) = {T_p_доп} Н.");
                pdf.WriteLn($"σ_[p_доп] = T_[p_доп]/S = {T_p_доп}/{S * 1000000} = {Math.Round(σ_p_доп / 1000000, p)} Н/мм^[2].");
                pdf.WriteHeader("Допустимое тяжение в режиме среднегодовой температуры", 3);
                pdf.WriteLn($"T_[сг_доп] = min(T_[max_сг_вибр], T_[max_сг], T_[н]) = min({T_max_сг_вибр}, {T_max_сг}, {Tн}) = {T_сг_доп} Н.");
                pdf.WriteLn($"σ_[сг_доп] = T_[сг_доп]/S = {T_сг_доп}/{S * 1000000} = {Math.Round(σ_сг_доп / 1000000, p)} Н/мм^[2].");
            }
            // t0, γ0 and σ0 describe the accepted reference regime and are assigned only in the
            // switch below.
            double t0, γ0, σ0;
            string name = string.Empty;
            // The reset is needed because the static field keeps the previous call's regime.
            // Without it, a selection that fails here would reuse an earlier regime instead of
            // throwing.
            mode = initialMode.unknown;
            
            // Despite its name, σ_tmin holds the stress at the annual average temperature under
            // own weight, solved from the lowest-temperature regime loaded to σ_p_доп. σ_res is
            // the stress in the maximum-load regime, solved from the same start.
            var σ_tmin = findRoot(Lпр, cc.tmin, γ_1, σ_p_доп, cc.tсг, γ_1);
            var σ_res = findRoot(Lпр, cc.tmin, γ_1, σ_p_доп, tres, γres);
            if (writeToPDF)
            {
                pdf.WriteHeader("Выбор исходного режима", 3);
                pdf.WriteLn("Условия для выбора:");
                pdf.WriteLn($"σ_[сг] ≤ σ_[сг_доп];\tσ_[сг] ≤ {Math.Round(σ_сг_доп / 1000000, p)} Н/мм^[2]");
                pdf.WriteLn($"σ_[pmax] ≤ σ_[p_доп];\tσ_[pmax] ≤ {Math.Round(σ_p_доп / 1000000, p)} Н/мм^[2]");
                pdf.WriteLn("\nПредполагаем режим низшей температуры в качестве исходного:");
                pdf.WriteLn($"t_[0] = t_[min] = {cc.tmin} °C");
                pdf.WriteLn($"σ_[0] = σ_[p_доп] = {Math.Round(σ_p_доп / 1000000, p)} Н/мм^[2]");
                pdf.WriteLn($"γ_[0] = γ_[1] = {Math.Round(γ_1 / 1000000, p)} Н/(м∙мм^[2])");
                pdf.WriteLn("Из уравнения состояния провода находим σ_[сг]:");
                pdf.WriteLn($"t = t_[сг] = {cc.tсг} °C");
                pdf.WriteLn($"γ = γ_[1] = {Math.Round(γ_1 / 1000000, p)} Н/(м∙мм^[2])");
                pdf.WriteLn($"σ_[сг] = {Math.Round(σ_tmin / 1000000, p)} Н/мм^[2]");
                pdf.WriteLn("Из уравнения состояния провода находим σ_[pmax]:");
                pdf.WriteLn($"t = t_[pmax] = {tres} °C");
                pdf.WriteLn($"γ = γ_[pmax] = {Math.Round(γres / 1000000, p)} Н/(м∙мм^[2])");
                pdf.WriteLn($"σ_[pmax] = {Math.Round(σ_res / 1000000, p)} Н/мм^[2]");
            }
            Mech.Result result;
            // The regime is accepted only if both derived stresses stay within their limits and
            // neither is zero. findRoot returns 0 when it cannot bracket a root.
            if (σ_tmin <= σ_сг_доп && σ_res <= σ_p_доп && σ_tmin != 0 && σ_res != 0)
            {
                mode = initialMode.tminMode;
                if (writeToPDF) pdf.WriteLn("Условие выполняется. Исходный режим - режим низшей температуры");
            }
            else
            {
                // Second candidate: start from the maximum-load regime at σ_p_доп and derive the
                // stresses at the annual average and lowest temperatures.
                var σ_agt = findRoot(Lпр, tres, γres, σ_p_доп, cc.tсг, γ_1);
                var σ_res2 = findRoot(Lпр, tres, γres, σ_p_доп, cc.tmin, γ_1);
                if (writeToPDF)
                {
                    pdf.WriteLn("Условие не выполняется.");
                    pdf.WriteLn("\nПредполагаем режим наибольшей нагрузки в качестве исходного:");
                    pdf.WriteLn($"t_[0] = t_[pmax] = {tres} °C");
                    pdf.WriteLn($"σ_[0] = σ_[p_доп] = {Math.Round(σ_p_доп / 1000000, p)} Н/мм^[2]");
                    pdf.WriteLn($"γ_[0] = γ_[pmax] = {Math.Round(γres / 1000000, p)} Н/(м∙мм^[2])");
                    pdf.WriteLn("Из уравнения состояния провода находим σ_[сг]:");
                    pdf.WriteLn($"t = t_[сг] = {cc.tсг} °C");
                    pdf.WriteLn($"γ = γ_[1] = {Math.Round(γ_1 / 1000000, p)} Н/(м∙мм^[2])");
                    pdf.WriteLn($"σ_[сг] = {Math.Round(σ_agt / 1000000, p)} Н/мм^[2]");
                    pdf.WriteLn("Из уравнения состояния провода находим σ_[tmin]:");
                    pdf.WriteLn($"t = t_[min] = {cc.tmin} °C");
                    pdf.WriteLn($"γ = γ_[1] = {Math.Round(γ_1 / 1000000, p)} Н/(м∙мм^[2])");
                    pdf.WriteLn($"σ_[tmin] = {Math.Round(σ_res2 / 1000000, p)} Н/мм^[2]");
                }
                // The annual stress is checked against σ_сг_доп and the low-temperature stress
                // against σ_p_доп, again rejecting a zero from findRoot.
                if (σ_agt <= σ_сг_доп && σ_res2 <= σ_p_доп && σ_agt != 0 && σ_res2 != 0)
                {
                    mode = initialMode.pmaxMode;
                    if (writeToPDF) pdf.WriteLn("Условие выполняется. Исходный режим - режим наибольшей нагрузки");
                }
                else
                {
                    // Third candidate: start from the annual average temperature loaded to
                    // σ_сг_доп. Both derived stresses, at maximum load and at the lowest
                    // temperature, are checked against σ_p_доп.
                    var σ_aat = findRoot(Lпр, cc.tсг, γ_1, σ_сг_доп, tres, γres);
                    var σ_aat2 = findRoot(Lпр, cc.tсг, γ_1, σ_сг_доп, cc.tmin, γ_1);
                    if (writeToPDF)
                    {
                        pdf.WriteLn("Условие не выполняется.");
                        pdf.WriteLn("\nПредполагаем режим среднегодовой тепмпературы в качестве исходного:");
                        pdf.WriteLn($"t_[0] = t_[сг] = {cc.tсг} °C");
                        pdf.WriteLn($"σ_[0] = σ_[сг_доп] = {Math.Round(σ_сг_доп / 1000000, p)} Н/мм^[2]");
                        pdf.WriteLn($"γ_[0] = γ_[1] = {Math.Round(γ_1 / 1000000, p)} Н/(м∙мм^[2])");
                        pdf.WriteLn("Из уравнения состояния провода находим σ_[pmax]:");
                        pdf.WriteLn($"t = t_[pmax] = {tres} °C");
                        pdf.WriteLn($"γ = γ_[pmax] = {Math.Round(γres / 1000000, p)} Н/(м∙мм^[2])");
                        pdf.WriteLn($"σ_[pmax] = {Math.Round(σ_aat / 1000000, p)} Н/мм^[2]");
                        pdf.WriteLn("Из уравнения состояния провода находим σ_[tmin]:");
                        pdf.WriteLn($"t = t_[min] = {cc.tmin} °C");
                        pdf.WriteLn($"γ = γ_[1] = {Math.Round(γ_1 / 1000000, p)} Н/(м∙мм^[2])");
                        pdf.WriteLn($"σ_[tmin] = {Math.Round(σ_aat2 / 1000000, p)} Н/мм^[2]");
                    }
                    // If this last check fails too, mode stays unknown and the switch below
                    // throws.
                    if (σ_aat <= σ_p_доп && σ_aat2 <= σ_p_доп && σ_aat != 0 && σ_aat2 != 0)
                    {
                        mode = initialMode.aatMode;
                        if (writeToPDF) pdf.WriteLn("Условие выполняется. Исходный режим - режим среднегодовой тепмпературы");
                    }
                }
            }
            // Maps the accepted regime to the reference temperature, specific load and stress;
            // pmaxMode gives t0 = tres, γ0 = γres and σ0 = σ_p_доп.
            switch (mode)
            {
                case initialMode.tminMode:
                    t0 = cc.tmin;
                    γ0 = γ_1;
                    σ0 = σ_p_доп;
                    name = "tmin";
                    break;
                case initialMode.pmaxMode:
                    t0 = tres;
                    γ0 = γres;
                    σ0 = σ_p_доп;
                    name = "Pmax";
                    break;
                case initialMode.aatMode:
                    t0 = cc.tсг;
                    γ0 = γ_1;
                    σ0 = σ_сг_доп;
                    name = "tсг";
                    break;
                default:
                    // Reached when no candidate passed, so no Result is returned in that case.
                    throw new System.Exception("Не удалось определить исходный режим");
            }
            // Result keeps the regime name together with the actual span L and the reduced span
            // Lпр.
            result = new Result(name, L, Lпр);
            // Six climate combinations are always solved. The first uses γ_7 and the second γ_6,
            // whichever of them was chosen as the maximum-load regime.
            result.States_pue = new List<Mech.State>()
            {
                new State("ВГ (Pmax)", cc.tг, γ_Pa7),
                new State("В", cc.tw0, γ_Pa6),
                new State("(-5)Г", cc.tг, γ_3),
                new State("tmin", cc.tmin, γ_1),
                new State("tсг", cc.tсг, γ_1),
                new State("tmax", cc.tmax, γ_1)
            };
            foreach (var state in result.States_pue)
            {
                // Each state is solved from the same reference regime on the reduced span, while
                // the sag below uses the actual span L.
                state.σ = findRoot(Lпр, t0, γ0, σ0, state.t, state.γ);
                // Tension follows back from stress times cross-section.
                state.T = state.σ * S;
                // Parabolic sag: γ 3e4, L 100 and σ 5e7 give 3e4·100²/(8·5e7) = 0.75 m.
                state.f = state.γ * Math.Pow(L, 2) / (8 * state.σ);
            }
            // Mounting states: one per requested temperature, all under own weight γ_1 and named
            // by the temperature's text. temperatures must not be null.
            result.States_mounting = new List<State>();
            foreach (var item in temperatures)
            {
                result.States_mounting.Add(new State(item.ToString(), item, γ_1));
            }
            foreach (var state in result.States_mounting)
            {
                state.σ = findRoot(Lпр, t0, γ0, σ0, state.t, state.γ);
                state.T = state.σ * S;
                state.f = state.γ * Math.Pow(L, 2) / (8 * state.σ);
            }
            // Only the six PUE states go into the table; mounting states are returned but not
            // printed.
            if (writeToPDF)
            {
                pdf.WriteHeader("Систематический расчет", 3);
                pdf.WriteLn($"Из уравнения состояния находим характеристики {Name} в нормальном режиме для сочетаний климатических условий по ПУЭ 2.5.71:");
                // The table is appended to the last section of the report's MigraDoc document.
                var tbl = pdf.document.LastSection.AddTable();
                tbl.Borders.Style = MigraDocCore.DocumentObjectModel.BorderStyle.Single;
                tbl.Rows.Height = MigraDocCore.DocumentObjectModel.Unit.FromMillimeter(6);
                // Six columns: combination name, t, γ, σ, T and f.
                int total_columns = 6;
                for (int i = 0; i < total_columns; i++)
                {
                    tbl.AddColumn();
                }
                // One header row plus one row per state; k below starts at 1 to skip the header.
                for (int i = 0; i < result.States_pue.Count + 1; i++)
                {
                    tbl.AddRow();
                }
                tbl.Rows[0].Cells[0].AddParagraph($"Сочетание климатических условий");
                tbl.Rows[0].Cells[1].AddParagraph($"t, °C");
                tbl.Rows[0].Cells[2].AddParagraph($"γ, Н/(м∙мм²)");
                tbl.Rows[0].Cells[3].AddParagraph($"σ, Н/мм²");
                tbl.Rows[0].Cells[4].AddParagraph($"T, Н");
                tbl.Rows[0].Cells[5].AddParagraph($"f, м");
                int k = 1;
                foreach (var state in result.States_pue)
                {
                    tbl.Rows[k].Cells[0].AddParagraph($"{state.ModeName}");
                    tbl.Rows[k].Cells[1].AddParagraph($"{state.t}");
                    tbl.Rows[k].Cells[2].AddParagraph($"{Math.Round(state.γ / 1000000, p)}");
                    tbl.Rows[k].Cells[3].AddParagraph($"{Math.Round(state.σ / 1000000, p)}");
                    tbl.Rows[k].Cells[4].AddParagraph($"{Math.Round(state.T, p)}");
                    tbl.Rows[k].Cells[5].AddParagraph($"{Math.Round(state.f, p)}");
                    k++;
                }
            }


            return result;
        }
        /// <summary>
        /// Интерполяция по коэффициенту по ВРД. Получена путем аппроксимации двумя полиномами зависимости a_w от W по ВРД
        /// </summary>
        /// <param name="W">Ветровая нагрузка [кПа]</param>
        /// <returns>Коэффициент</returns>
        public double a_w(double W)
        {
            // Values outside the table are clamped, which also keeps linterp's input inside its
            // range. W 220 falls between 200 and 240 and gives 1 + (0.94 − 1)·20/40 = 0.97.
            if (W <= 200) return 1;
            if (W >= 580) return 0.7;
            double[] x = new double[] { 200, 240, 280, 300, 320, 360, 400, 500, 580 };
            double[] y = new double[] { 1, 0.94, 0.88, 0.85, 0.83, 0.8, 0.76, 0.71, 0.7 };
            return linterp(x, y, W);
        }
        /// <summary>
        /// Коэффициент зависимости длины гирлянды изоляторов для района
        /// </summary>
        /// <param name="l">Длина гирлянды изоляторов</param>
        /// <returns>Коэффициент</returns>
        public double k_l(double l)
        {
            if (this.Voltage == voltage.LV) return 1; //для НН провел с учетом стативных изоляторов. Для ВЛ 330 — 750 кВ claa1 = 1,3
            // The wind load methods call this with the reduced span. A span of 75 gives 1.2 + (1.1
            // − 1.2)·25/50 = 1.15, and values outside 50–250 are clamped.
            if (l <= 50) return 1.2;
            if (l >= 250) return 1;
            double[] x = new double[] { 50, 100, 150, 250 };
            double[] y = new double[] { 1.2, 1.1, 1.05, 1.0 };
            return linterp(x, y, l);
        }
        /// <summary>
        /// Линейная интерполяция
        /// </summary>
        /// <param name="X">Массив переменной (Х)</param>
        /// <param name="Y">Массив функции(Y = f(X))</param>
        /// <param name="x">Точка интерполяции</param>
        /// <returns></returns>
        private double linterp(double[] X, double[] Y, double x)
        {
            // Finds the first node greater than x and interpolates on the segment ending there. X
            // must be ascending with X[0] ≤ x < last node, which a_w and k_l ensure by clamping.
            // At an interior node such as 240, the segment 240–280 is chosen and the result is
            // that node's own Y.
            double x1 = 0, y1 = 0, x2 = 0, y2 = 0;
            for (int i = 1; i < X.Count(); i++)
            {
                if (x < X[i])
                {
                    x1 = X[i - 1];
                    y1 = Y[i - 1];
                    x2 = X[i];
                    y2 = Y[i];
                    break;
                }
            }
            return (y1 + (y2 - y1) * (x - x1) / (x2 - x1));
        }
        /// <summary>
        /// Solves the conductor state equation for the stress in a target state (temperature tn,
        /// specific load γn), given a known state (t0, γ0, σ0) on reduced span l_пр. The equation
        /// is rearranged to σ³ − R·σ² − A = 0 and solved by bisection. Returns 0 when the interval
        /// holds no sign change, which Calculate treats as a failed regime.
        /// </summary>
        protected double findRoot(double l_пр, double t0, double γ0, double σ0, double tn, double γn)
        {
            // The search interval runs from 0 to 3·10⁹ and stops once it is narrower than 0.5, in
            // the same units as σ0.
            double x1 = 0.0, x = 3000 * Math.Pow(10, 6), err = 0.5;
            // A depends only on the target state's load: γn²·l²·E/24.
            double A = Math.Pow(γn, 2) * Math.Pow(l_пр, 2) * this.E / 24;

            // R collects the known state's terms and the thermal term: σ0 − γ0²·l²·E/(24·σ0²) −
            // α·E·(tn − t0). σ0 must be non-zero.
            double R = σ0 - Math.Pow(γ0, 2) * Math.Pow(l_пр, 2) * this.E / (24 * Math.Pow(σ0, 2)) - α * this.E * (tn - t0);
            
            // f(0) equals −A, so the bracket check passes when f at the upper end is positive.
            double test = f(A, R, x1);
            double test1 = f(A, R, x);
            if (test < 0 == test1 < 0)
            {
                return 0;
            }

            // Halving from 3·10⁹ down to 0.5 takes about 33 iterations.
            double xNew = (x1 + x) / 2;
            while (Math.Abs(x - x1) > err)
            {
                // Keeps the half whose ends have opposite signs. If xNew has the same sign as x1,
                // the root lies above xNew.
                if (f(A, R, xNew) * f(A, R, x1) > 0)
                    x1 = xNew;
                else
                    x = xNew;
                xNew = (x1 + x) / 2;
            }
            return xNew;
        }

        private double f(double A, double R, double x)
        {
            // Cubic form of the state equation in the unknown stress x.
            return Math.Pow(x, 3) - R * Math.Pow(x, 2) - A;
        }
        /// <summary>
        /// Расчетная нормативная гололедная нагрузка на провод/кабель.  (ПУЭ 2.5.53, 2.5.57)
        /// </summary>
        /// <param name="cc">Район по гололедной нагрузке.</param>
        /// <returns></returns>
        public double Pгн(Mech.LineEnvironment cc)
        {
            // Ice weight per metre: the cross-sectional area of an ice sleeve of thickness
            // k_i·k_d·Bэ around diameter Diam, times ice density and g.
            return Math.PI * cc.k_i * cc.k_d * cc.Bэ * (this.Diam + cc.k_i * cc.k_d * cc.Bэ) * cc.ρ * cc.g;
        }
        /// <summary>
        /// Расчетная нормативная ветровая нагрузка при отсутствии гололеда (на неокрывшийся гололедом провод/кабель) (ПУЭ 2.5.57, 2.5.58)
        /// </summary>
        /// <param name="cc">Район по климатическим условиям.</param>
        /// <param name="Lпр">Приведенный пролет</param>
        /// <returns></returns>
        public double Pw0н(Mech.LineEnvironment cc, double Lпр)
        {
            // Wind on the bare conductor: projected width Diam per metre times pressure W0 and the
            // coefficients. Only the normal component counts, through sin²φ.
            return a_w(cc.W0) * k_l(Lпр) * cc.k_w * Cx * cc.W0 * this.Diam * Math.Pow(Math.Sin(cc.φ), 2);
        }
        /// <summary>
        /// Расчетная нормативная ветровая нагрузка при гололеде (на окрывшийся гололедом провод/кабель)(ПУЭ 2.5.57, 2.5.58)
        /// </summary>
        /// <param name="cc">Район по климатическим условиям.</param>
        /// <param name="Lпр">Приведенный пролет</param>
        /// <returns></returns>
        public double Pwгн(Mech.LineEnvironment cc, double Lпр)
        {
            // Same as Pw0н, but with Cxг, pressure Wг, and the diameter widened by twice the ice
            // thickness k_i·k_d·Bу.
            return a_w(cc.Wг) * k_l(Lпр) * cc.k_w * Cxг * cc.Wг * (this.Diam + 2 * cc.k_i * cc.k_d * cc.Bу) * Math.Pow(Math.Sin(cc.φ), 2);
        }
        /// <summary>
        /// Populated terrain returns Clearance_pop; any other terrain type returns Clearance_unpop.
        /// </summary>
        public double GetClearance(LineEnvironment.TypeOfTerrain type)
        {
            if (type == LineEnvironment.TypeOfTerrain.Populated)
                return this.Clearance_pop;
            else
                return this.Clearance_unpop;
        }
    }
}
