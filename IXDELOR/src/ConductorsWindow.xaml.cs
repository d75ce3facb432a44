using System.Windows;

namespace IXDELOR
{
    public partial class ConductorsWindow : Window
    {
        public ConductorsWindow(ConductorsWindowViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;

            //If no close action have been set in ViewModel set it to the internal close function
            if (vm.CloseAction == null)
                vm.CloseAction = new System.Action(this.Close);
        }
    }
}
