using System.Collections.Generic;
using System.Linq;

namespace Mech
{
    /// <summary>
    /// Output of one Calculate call: the chosen initial mode name, both spans, and the solved
    /// states.
    /// </summary>
    public class Result
    {
        /// <summary>
        /// Приведенный пролет
        /// </summary>
        public double Lпр { get; private set; }
        /// <summary>
        /// Длина пролета
        /// </summary>
        public double L { get; private set; }
        /// <summary>
        /// Базовый режим
        /// </summary>
        public string BaseModeName { get; private set; }
        /// <summary>
        /// Состояния нитей по ПУЭ
        /// </summary>
        public List<Mech.State> States_pue { get; set; }

        /// <summary>
        /// Состояния нитей при монтаже
        /// </summary>
        public List<Mech.State> States_mounting { get; set; }


        public Result(string modeName, double l, double lпр)
        {
            this.BaseModeName = modeName;
            this.L = l;
            this.Lпр = lпр;
        }
        /// <summary>
        /// Largest sag among the code combinations, or −1 when none exist. An infinite f from a
        /// failed solve would be returned here.
        /// </summary>
        public double MaxSag
        {
            get
            {
                if (States_pue == null || States_pue.Count == 0)
                    return -1;
                return States_pue.OrderByDescending(n => n.f).FirstOrDefault().f;
            }
        }
    }
}
