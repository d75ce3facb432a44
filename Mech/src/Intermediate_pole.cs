using System;
using MigraDocCore.DocumentObjectModel;

namespace Mech
{
    public class Intermediate_pole
    {


        public string Name { get; set; } /// Марка стойки
        public double Mст { get; set; } /// M_[ст] = 50000 \ H∙м - Расчетный изгибающий момент стойки на уровне земли
        public double Hст { get; set; } /// H_[ст] = 10.5\ м - Общая длина стойки.
        public double H1 { get; set; } /// H_1 = 2.5 м - Глубина заделки стойки (по чертежу опоры).
        /// <summary>
        /// Derived on every read, so it follows later changes to Hст or H1. With the defaults, 10.5
        /// - 2.5 = 8 m. It goes negative if the embedment depth exceeds the total length.
        /// </summary>
        public double H { get { return Hст - H1; } } /// H = H_[ст]-H_[1] = 10,5-2,5 = 8 м
        public double A { get; set; } /// A = 1,64 м²Площадь надземной части стойки с наветренной стороны
        public double G1 { get; set; } /// G_1 = 850 кг - Масса надземной части стойки.
        public double f { get; set; } /// f = 0.4 м - Прогиб стойки на уровне ее вершины.
        /// <summary>
        /// Fixed ratio of the top deflection. With the default f = 0.4 m this gives 0.16 m. The
        /// same 0.4 is printed literally in WriteToPDF, so the two must change together.
        /// </summary>
        public double f1 { get { return 0.4*f; } } /// f_[1] = 0.4∙f = 0.4∙0.4 = 0.16 м - Прогиб стойки на уровне H/2
        public double β { get; set; } /// β = 0.8-коэффициент для нормативной пульсационной составляющей ветровой нагрузки (ПУЭ 2.5.60, рис.2.5.6)
        public double Cx0 { get; set; } /// C_x0 = 2 - Аэродинамический коэффициент для стойки (Табл.1 МП)

        ///  Конструктор обычный
        public Intermediate_pole()
        {
            /// параметры стойки по умолчанию
            Name = "СВ105-5";
            Mст = 50000; 
            Hст = 10.5; 
            H1 = 2.5; 
            A = 1.64; 
            G1 = 850; 
            f = 0.4; 
            β = 0.8; 
            Cx0 = 2;
        }

        ///  Конструктор с данными
        public Intermediate_pole(string name, double moment, double length, double depth, double area, double aboveground_weight, double flexure, double beta, double aerodynamic_coeff)
        {
            Name = name;
            Mст = moment;
            Hст = length;
            H1 = depth;
            A = area;
            G1 = aboveground_weight;
            f = flexure;
            β = beta;
            Cx0 = aerodynamic_coeff;
        }

        public void WriteToPDF(OutPDF pdf)
        {
            pdf.WriteHeader("Промежуточная опора",2);

            pdf.WriteLn(String.Format("{0} - Марка стойки",Name));
            pdf.WriteLn(String.Format("M_[ст] = {0} Н∙м - Расчетный изгибающий момент стойки на уровне земли.",Mст));

            pdf.WriteLn(String.Format("H_[ст] = {0} м - Общая длина стойки.",Hст));
            pdf.WriteLn(String.Format("H_[1] = {0} м - Глубина заделки стойки (по чертежу опоры).", H1));
            pdf.WriteLn(String.Format("H = H_[ст] - H_[1] = {0} - {1} = {2} м - Высота надземной части стойки.", Hст,H1,H));

            pdf.WriteLn(String.Format("A = {0} м² - Площадь надземной части стойки с наветренной стороны.",A));

            pdf.WriteLn(String.Format("G_[1] = {0} кг - Масса надземной части стойки.", G1));

            pdf.WriteLn(String.Format("f = {0} м - Прогиб стойки на уровне ее вершины.",f));
            // The coefficient is formatted separately from f1, so the printed factor must match
            // the one hard-coded in the f1 getter.
            pdf.WriteLn(String.Format("f_[1] = 0.4∙f = {0}∙{1} = {2} м - Прогиб стойки на уровне H/2.", 0.4.ToString(),f,f1));

            pdf.WriteLn(String.Format("β = {0} - Коэффициент для нормативной пульсационной составляющей ветровой нагрузки (ПУЭ 2.5.60).", β));

            pdf.WriteLn(String.Format("C_[x0] = {0} - Аэродинамический коэффициент для стойки (Табл.1 МП)" +
                "\n\t2 - для стоек прямоугольного сечения" +
                "\n\t0,8 - для стоек круглого сечения.", Cx0));
        }
    }
}
