using System;
using System.Collections.Generic;

namespace Mech
{
    public class LineEnvironment : ICloneable
    {
        /// <summary>
        /// Плотность льда, кг/м³.
        /// </summary>
        public double ρ { get { return 900; } }

        /// <summary>
        /// Ускорение свободного падения, м/с².
        /// </summary>
        public double g { get { return 9.80665; } }

        /// <summary>
        /// Угол между направлением ветра и осью ВЛ, рад.
        /// </summary>
        public double φ { get; set; }

        /// <summary>
        /// Коэффициент, учитывающий изменение ветрового давления по высоте в зависимости от типа местности (ПУЭ 2.5.44, табл. 2.5.2).
        /// </summary>
        public double k_w
        {
            // Throws for any value outside A, B and C, such as an integer cast to the enum.
            get
            {
                switch (typeOfTerrainByWind)
                {
                    case TypeOfTerrainByWind.A: return 1;
                    case TypeOfTerrainByWind.B: return 0.65;
                    case TypeOfTerrainByWind.C: return 0.4;
                    default: throw new Exception("Тип местности не задан");
                }
            }
        }

        /// <summary>
        /// Коэффициент, учитывающий изменение толщины стенки гололеда по высоте и от типа местности (ПУЭ 2.5.49, табл.2.5.4). k_i=1, при высоте приведённого центра тяжести проводов или тросов до 25 м.
        /// </summary>
        public double k_i { get; set; }

        /// <summary>
        /// Коэффициент, учитывающий изменение толщины стенки гололеда в зависим. от диам. провода (ПУЭ 2.5.49, табл.2.5.4). k_d=1, при высоте приведённого центра тяжести проводов или тросов до 25 м.
        /// </summary>
        public double k_d { get; set; }

        /// <summary>
        /// Региональный коэффициент, принимаемый от 1 до 1,3 (ПУЭ 2.5.54). Принимается по заданию на проектирование. При отсутствии указаний принимается равным единице.
        /// </summary>
        public double γ_pw { get; set; }

        /// <summary>
        /// Региональный коэффициент, принимаемый от 1 до 1,5 (ПУЭ 2.5.55) Принимается по заданию на проектирование. При отсутствии указаний принимается равным единице.
        /// </summary>
        public double γ_pг { get; set; }

        /// <summary>
        /// Коэффициент надежности по ветровой нагрузке, равный 1,1 (ПУЭ 2.5.54).
        /// </summary>
        public double γ_fw { get { return 1.1; } }

        /// <summary>
        /// Коэффициент надежности по гололедной нагрузке (ПУЭ 2.5.55, 2.5.65):
        /// 1,3 - для районов по гололеду I и II.
        /// 1,6 - для районов по гололеду III и выше.
        /// </summary>
        public double γ_fг { get { return IceRegion <= 2 ? 1.3 : 1.6; } }

        /// <summary>
        /// Коэффициент условий работы, равный 0,5 (ПУЭ 2.5.55). 
        /// </summary>
        public double γ_d { get { return 0.5; } }

        /// <summary>
        /// Коэффициент условий работы для выбора изоляторов и арматуры (ПУЭ 2.5.100):
        /// 1,4 - для ВЛ, проходящих в районах с t_[сг] ≤ -10 °С или t[min] ≤ -50 °С;
        /// 1 - для остальных ВЛ.
        /// </summary>
        public double γ_d_арм { get { return tсг <= -10 || tmin <= -50 ? 1.4 : 1; } }

        /// <summary>
        /// Коэффициент надежности по материалу для выбора анкерного зажима (ПУЭ 2.5.101).
        /// </summary>
        public double γ_м_анк { get { return 2.5; } }

        /// <summary>
        /// Коэффициент надежности по материалу для выбора крюков и штыреей (ПУЭ 2.5.101).
        /// </summary>
        public double γ_м_крюк { get { return 1.1; } }

        /// <summary>
        /// Район по ветру.
        /// </summary>
        public int WindRegion { get; set; }

        /// <summary>
        /// Район по гололеду.
        /// </summary>
        public int IceRegion { get; set; }

        /// <summary>
        /// Нормативное ветровое давление на высоте 10 м над поверхностью земли (ПУЭ 2.5.41, табл.2.5.1), Па.
        /// </summary>
        public double W0 { get { return winds[WindRegion]; } }

        /// <summary>
        /// Нормативное ветровое давление при гололеде (ПУЭ 2.5.43).
        /// </summary>
        public double Wг
        {
            // A quarter of W0, raised to at least 200 Pa, and above that rounded up to a multiple
            // of 40. Region 7: 0.25 * 1500 = 375, rounded up to 400. Regions 1 to 5 give 100 to
            // 250, so region 5 gives 250, rounded up to 280.
            get
            {
                var val = 0.25 * W0;
                if (val <= 200)
                    return 200;
                else
                    return 40 * Math.Ceiling(val / 40);
            }
        }

        /// <summary>
        /// Нормативная толщина стенки гололеда (ПУЭ 2.5.46), м.
        /// </summary>
        public double Bэ { get { return (φ == Math.PI) ? ices[IceRegion] * 0.5 : ices[IceRegion] ; } }

        /// <summary>
        /// Условная толщина стенки гололеда (ПУЭ 2.5.48).
        /// При отсутствии региональных карт и данных наблюдений b[у] = b[э].
        /// </summary>
        public double Bу { get { return Bэ; } }

        /// <summary>
        /// Среднегодовая температура воздуха, °С.
        /// </summary>
        public double tсг { get; set; }

        /// <summary>
        /// Минимальная температура воздуха, °С.
        /// </summary>
        public double tmin { get; set; }

        /// <summary>
        /// Максимальная температура воздуха, °С.
        /// </summary>
        public double tmax { get; set; }

        /// <summary>
        /// Температура воздуха при нормативном ветровом давлении W0 (ПУЭ 2.5.51), °С.
        /// </summary>
        public double tw0 { get { return (tсг <= -5) ? -10 : -5; } }

        /// <summary>
        /// Температура воздуха при гололеде (ПУЭ 2.5.51), °С (для высотных отметок местности < 1000 м).
        /// </summary>
        public double tг { get { return (tсг <= -5) ? -10 : -5; } }

        /// <summary>
        /// Тип местности по жесткости.
        /// </summary>
        public TypeOfTerrain typeOfTerrain { get; set; }

        /// <summary>
        /// Тип местности по ветру.
        /// </summary>
        public TypeOfTerrainByWind typeOfTerrainByWind { get; set; }

        /// <summary>
        /// Standard wind pressure in Pa by wind region; W0 throws KeyNotFoundException for any
        /// region outside 1..7.
        /// </summary>
        private Dictionary<int, double> winds = new Dictionary<int, double>
        {
            {1, 400},
            {2, 500},
            {3, 650},
            {4, 800},
            {5, 1000},
            {6, 1250},
            {7, 1500},
        };

        /// <summary>
        /// Standard ice wall thickness in metres by ice region; Bэ throws KeyNotFoundException for
        /// any region outside 1..7. γ_fг switches from 1.3 to 1.6 at region 3.
        /// </summary>
        private Dictionary<int, double> ices = new Dictionary<int, double>
        {
            {1, 0.01 },
            {2, 0.015 },
            {3, 0.02 },
            {4, 0.025 },
            {5, 0.03 },
            {6, 0.035 },
            {7, 0.04 },
        };

        /// <summary>
        /// Sets k_i and k_d to 1 and φ to π/2, so wind is taken perpendicular to the line axis.
        /// Wind and ice are region numbers from 1 to 7, used as dictionary keys.
        /// </summary>
        public LineEnvironment(int wind, int ice, double Tсг, double Tmin, double Tmax, double γpw, double γpг, TypeOfTerrain typeOfTerr, TypeOfTerrainByWind typeOfTerrByWind)
        {
            WindRegion = wind;
            IceRegion = ice;
            tсг = Tсг;
            tmin = Tmin;
            tmax = Tmax;
            k_i = 1;
            k_d = 1;
            γ_pw = γpw;
            γ_pг = γpг;
            φ = Math.PI / 2;
            typeOfTerrain = typeOfTerr;
            typeOfTerrainByWind = typeOfTerrByWind;
        }

        /// <summary>
        /// Leaves WindRegion and IceRegion at 0, which is not a key in either table. W0, Wг and Bэ
        /// then throw until both are set, and φ, k_i, k_d and the γ_p factors stay 0.
        /// </summary>
        public LineEnvironment() { }

        /// <summary>
        /// Shallow copy. The winds and ices dictionaries are shared with the original, and all
        /// other fields are values or enums.
        /// </summary>
        public object Clone() { return MemberwiseClone(); }

        public enum TypeOfTerrain { Populated, Unpopulated }
        public enum TypeOfTerrainByWind { A, B, C }

        /// <summary>
        /// Writes the values in report units: ρ in g/cm³ (900 / 1000 = 0.9), φ in degrees (π/2
        /// gives 90), and ice thickness in mm (0.02 m gives 20). The stored values stay in SI
        /// units.
        /// </summary>
        public void WriteToPDF(OutPDF pdf)
        {
            pdf.WriteHeader("Константы:", 3);
            pdf.WriteLn(string.Format("ρ = {0} г/см³ \t- Плотность льда.", ρ/1000));
            pdf.WriteLn(string.Format("g = {0} м/с² \t- Ускорение свободного падения.", g));
            pdf.WriteLn(string.Format("φ = {0}°\t\t- Угол между направлением ветра и осью ВЛ.", φ*180/Math.PI));

            pdf.WriteHeader("Местность и климатические условия:", 3);
            pdf.WriteLn(string.Format("Тип местности: \t\t\t{0}\t(ПУЭ 2.5.5)", TypeOfTerrainToFriendlyString()));
            pdf.WriteLn(string.Format("Тип местности по ветру: \t\t{0}\t\t(ПУЭ 2.5.6)", typeOfTerrainByWind.ToString()));
            pdf.WriteLn(string.Format("Район по ветру: \t\t\t{0}", WindRegion));
            pdf.WriteLn(string.Format("Район по гололеду: \t\t{0}", IceRegion));
            pdf.WriteLn(string.Format("W_[0] = {0} Па - Нормативное ветровое давление на высоте 10 м над поверхностью земли (ПУЭ 2.5.41, табл.2.5.1).", W0));
            pdf.WriteLn(string.Format("W_[г] = {0} Па - Нормативное ветровое давление при гололеде (ПУЭ 2.5.43).", Wг));
            pdf.WriteLn(string.Format("b_[э] = {0} мм - Нормативная толщина стенки гололеда (ПУЭ 2.5.46).", Bэ*1000));
            pdf.WriteLn(string.Format("b_[у] = {0} мм - Условная толщина стенки гололеда (ПУЭ 2.5.48). При отсутствии региональных карт и данных наблюдений bу = bэ.", Bу * 1000));
            pdf.WriteLn(string.Format("t_[сг] = {0} °C - Среднегодовая температура воздуха.", tсг));
            pdf.WriteLn(string.Format("t_[min] = {0} °C - Минимальная температура воздуха.", tmin));
            pdf.WriteLn(string.Format("t_[max] = {0} °C - Максимальная температура воздуха.", tmax));
            pdf.WriteLn(string.Format("t_[w0] = {0} °C - Температура воздуха при нормативном ветровом давлении W0 (ПУЭ 2.5.51).", tw0));
            pdf.WriteLn(string.Format("t_[г] = {0} °C - Температура воздуха при гололеде (ПУЭ 2.5.51, для высотных отметок местности < 1000 м).", tг));

            pdf.WriteHeader("Коэффициенты, не зависящие от конструктива опор ВЛ:", 3);
            pdf.WriteLn(string.Format("k_[w] = {0} - Коэффициент, учитывающий изменение ветрового давления по высоте в зависимости от типа местности (ПУЭ 2.5.44, табл. 2.5.2).", k_w));
            pdf.WriteLn(string.Format("k_[i] = {0} - Коэффициент, учитывающий изменение толщины стенки гололеда по высоте и от типа местности (ПУЭ 2.5.49, табл.2.5.4)\n\tk_[i]=1 при высоте приведенного центра тяжести проводов или тросов до 25 м.", k_i));
            pdf.WriteLn(string.Format("k_[d] = {0} - Коэффициент, учитывающий изменение толщины стенки гололеда в зависим. от диам. провода (ПУЭ 2.5.49, табл.2.5.4)\n\tk_[d]=1 при высоте приведенного центра тяжести проводов или тросов до 25 м.", k_d));
            pdf.WriteLn(string.Format("γ_[pw] = {0} - Региональный коэффициент, принимаемый от 1 до 1,3 (ПУЭ 2.5.54). Принимается по заданию на проектирование. При отсутствии указаний = 1.", γ_pw));
            pdf.WriteLn(string.Format("γ_[pг] = {0} - Региональный коэффициент, принимаемый от 1 до 1,5 (ПУЭ 2.5.55) Принимается по заданию на проектирование. При отсутствии указаний = 1.", γ_pг));
            pdf.WriteLn(string.Format("γ_[fw] = {0} - Коэффициент надежности по ветровой нагрузке, равный 1,1 (ПУЭ 2.5.54).", γ_fw));
            pdf.WriteLn(string.Format("γ_[fг] = {0} - Коэффициент надежности по гололедной нагрузке (ПУЭ 2.5.55, 2.5.65)\n\t1,3 - для районов по гололеду I и II;\n\t1,6 - для районов по гололеду III и выше.", γ_fг));
            pdf.WriteLn(string.Format("γ_[d] = {0} - Коэффициент условий работы, равный 0,5 (ПУЭ 2.5.55).", γ_d));
            pdf.WriteLn(string.Format("γ_[d_арм] = {0} - Коэффициент условий работы для выбора изоляторов и арматуры (ПУЭ 2.5.100)\n\t1,4 - для ВЛ, проходящих в районах с t_[сг] ≤ -10 °С или t_[min] ≤ -50 °С;\n\t1 - для остальных ВЛ", γ_d_арм));
            pdf.WriteLn(string.Format("γ_[м_анк] = {0} - Коэффициент надежности по материалу для выбора анкерного зажима (ПУЭ 2.5.101)", γ_м_анк));
            pdf.WriteLn(string.Format("γ_[м_крюк] = {0} - Коэффициент надежности по материалу для выбора крюков и штыреей (ПУЭ 2.5.101)", γ_м_крюк));
        }

        /// <summary>
        /// Returns an empty string for an undefined enum value instead of throwing, so the report
        /// still renders.
        /// </summary>
        public string TypeOfTerrainToFriendlyString()
        {
            switch (typeOfTerrain)
            {
                case TypeOfTerrain.Populated: return "Населенная";
                case TypeOfTerrain.Unpopulated: return "Ненаселенная";
                default: return "";
            }
        }
    }
}
