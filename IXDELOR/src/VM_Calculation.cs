/*
 * A WPF view model for one mechanical line calculation. It holds the chosen intermediate pole and
 * depth, terrain, climate, conductors, branches, fittings and report options, and turns them into
 * a PDF report. Choosing a pole re-queries the shared pole table for its depths and selects the
 * first one, and that in turn rebuilds the pole to refresh the drawing values. The string
 * constructor loads the shared data set if needed and fills in defaults. Start, run through
 * RunCalculation, checks the inputs, groups conductors into feeders, asks for a file and writes
 * the chosen tables in a fixed order. Clone makes a copy with its own collections and climate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Xml.Serialization;

namespace IXDELOR
{
    [Serializable]
    public class VM_Calculation : INotifyPropertyChanged, ICloneable
    {
        #region Свойства

        private string name;

        /// <summary>
        /// Название объекта
        /// </summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }

        /// <summary>
        /// Filled by a field initializer, so every instance lists the pole ids before any
        /// constructor body runs, including the parameterless one.
        /// </summary>
        [XmlIgnore]
        private ObservableCollection<string> availablePoles = GetAvailablePoles();

        [XmlIgnore]
        public ObservableCollection<string> AvailablePoles
        {
            get { return availablePoles; }
            set { availablePoles = value; OnPropertyChanged("AvailablePoles"); }
        }

        private string selectedPole;

        /// <summary>
        /// Выбранный тип промежуточной опоры
        /// </summary>
        public string SelectedPole
        {
            get { return selectedPole; }
            set
            {
                selectedPole = value;
                OnPropertyChanged("SelectedPole");

                // The query is deferred and reads SelectedPole each time it is enumerated, so the
                // depths always match whichever pole is selected at that moment.
                AvailableDepths = from el in DAL.myDataSet.Tables["intemediate_poles"].AsEnumerable()
                                  where el.Field<string>("id") == SelectedPole
                                  select el.Field<double>("depth");

                // Selecting the first depth runs the SelectedDepth setter, which rebuilds the pole
                // from the pole id and this depth and refreshes the drawing offset and length.
                SelectedDepth = availableDepths.First();
            }
        }

        [XmlIgnore]
        private IEnumerable<double> availableDepths;

        [XmlIgnore]
        public IEnumerable<double> AvailableDepths
        {
            get { return availableDepths; }
            set
            {
                availableDepths = value;
                OnPropertyChanged("AvailableDepths");
            }
        }

        private double selectedDepth;

        public double SelectedDepth
        {
            get { return selectedDepth; }
            set
            {
                selectedDepth = value;
                OnPropertyChanged("SelectedDepth");

                // The pole is looked up by the pair of the selected pole and the selected depth,
                // so this must run after both fields hold their new values.
                var pole = CreateIntPole();

                // The offset and the length are both linear in the pole's values: for H = 10 and
                // Hст = 11, the offset is 300 - 200 = 100 and the length is 220.
                Pole_offset_y = 300 - pole.H * 20;
                Pole_lengthInPixels = pole.Hст * 20;
            }
        }

        private double pole_offset_y;

        /// <summary>
        /// Смещение (в пикселях) по вертикали рисования опоры
        /// </summary>
        public double Pole_offset_y
        {
            get { return pole_offset_y; }
            set { pole_offset_y = value; OnPropertyChanged("Pole_offset_y"); }
        }

        private double pole_lengthInPixels;

        public double Pole_lengthInPixels
        {
            get { return pole_lengthInPixels; }

            set
            {
                pole_lengthInPixels = value;
                OnPropertyChanged("Pole_lengthInPixels");
            }
        }

        /// <summary>
        /// Климатические факторы
        /// </summary>
        private Mech.LineEnvironment climat;

        /// <summary>
        /// Климатические факторы
        /// </summary>
        public Mech.LineEnvironment Climat
        {
            get { return climat; }
            set { climat = value; OnPropertyChanged("Climat"); }
        }

        /// <summary>
        /// Районы по гололеду (ПУЭ 2.5.47)
        /// </summary>
        public ObservableCollection<int> Regions
        {
            // A new collection is built on each read, so bound lists always get the fixed values 1
            // to 7.
            get
            {
                return new ObservableCollection<int>() { 1, 2, 3, 4, 5, 6, 7 };
            }
        }

        /// <summary>
        /// Типы местности (ПУЭ 2.5.56)
        /// </summary>
        public ObservableCollection<string> TypesOfTerrain
        {
            // The position of each entry is cast to LineEnvironment.TypeOfTerrain in the
            // constructor and in Start, so the order of this list must follow that enum.
            get
            {
                return new ObservableCollection<string>() { "Населенная", "Ненаселенная" };
            }
        }

        /// <summary>
        /// Типы местности для определения скоростного напора ветра (ПУЭ 2.5.39)
        /// </summary>
        public ObservableCollection<string> TypesOfTerrainByWind
        {
            // As with TypesOfTerrain, the index of the chosen letter becomes the
            // TypeOfTerrainByWind enum value, so "A", "B" and "C" must stay in enum order.
            get { return new ObservableCollection<string>() { "A", "B", "C" }; }
        }

        private string selectedTypeOfTerrain;

        /// <summary>
        /// Тип выбранной местности
        /// </summary>
        public string SelectedTypeOfTerrain
        {
            get { return selectedTypeOfTerrain; }
            set { selectedTypeOfTerrain = value; OnPropertyChanged("SelectedTypeOfTerrain"); }
        }

        private string selectedTypeOfTerrainByWind;

        /// <summary>
        /// Тип выбранной местности для определения скоростного напора ветра
        /// </summary>
        public string SelectedTypeOfTerrainByWind
        {
            get { return selectedTypeOfTerrainByWind; }
            set { selectedTypeOfTerrainByWind = value; OnPropertyChanged("SelectedTypeOfTerrainByWind"); }
        }

        /// <summary>
        /// Список сохраненных проводников (магистрали)
        /// </summary>
        private ObservableCollection<VM_Conductor> VM_conductors;

        /// <summary>
        /// Список сохраненных проводников (магистрали)
        /// </summary>
        public ObservableCollection<VM_Conductor> SavedConductors
        {
            get { return VM_conductors; }
            set { VM_conductors = value; OnPropertyChanged("SavedConductors"); }
        }

        private VM_Conductor selectedConductor;

        public VM_Conductor SelectedConductor
        {
            get { return selectedConductor; }
            set { selectedConductor = value; OnPropertyChanged("SelectedConductor"); }
        }

        /// <summary>
        /// Список ответвлений для ввода
        /// </summary>
        private ObservableCollection<VM_Conductor> VM_branches;

        /// <summary>
        /// Список ответвлений для ввода
        /// </summary>
        public ObservableCollection<VM_Conductor> Branches
        {
            get { return VM_branches; }
            set { VM_branches = value; OnPropertyChanged("Branches"); }
        }

        private VM_Conductor selectedBranch;

        public VM_Conductor SelectedBranch
        {
            get { return selectedBranch; }
            set { selectedBranch = value; OnPropertyChanged("SelectedBranch"); }
        }

        /// <summary>
        /// Список сохраненных арматур
        /// </summary>
        private ObservableCollection<Mech.Fitting> fittings;

        /// <summary>
        /// Список сохраненных арматур
        /// </summary>
        public ObservableCollection<Mech.Fitting> Fittings
        {
            get { return fittings; }
            set { fittings = value; OnPropertyChanged("Fittings"); }
        }

        private Mech.Fitting selectedFitting;

        public Mech.Fitting SelectedFitting
        {
            get { return selectedFitting; }
            set { selectedFitting = value; OnPropertyChanged("SelectedFitting"); }
        }

        #region Опции

        #region Checkboxes

        private bool opts_CalculateSagsTable;

        public bool Opts_CalculateSagsTable
        {
            get { return opts_CalculateSagsTable; }
            set
            {
                opts_CalculateSagsTable = value;
                OnPropertyChanged("Opts_CalculateSagsTable");
            }
        }

        private bool opts_CalculateClearanceSpan;

        public bool Opts_CalculateClearanceSpan
        {
            get { return opts_CalculateClearanceSpan; }
            set
            {
                opts_CalculateClearanceSpan = value;
                OnPropertyChanged("Opts_CalculateClearanceSpan");
            }
        }

        private bool opts_CalculateWindSpan;

        public bool Opts_CalculateWindSpan
        {
            get { return opts_CalculateWindSpan; }
            set
            {
                opts_CalculateWindSpan = value;
                OnPropertyChanged("Opts_CalculateWindSpan");
            }
        }

        private bool opts_CalculateSpansTable;

        public bool Opts_CalculateSpansTable
        {
            get { return opts_CalculateSpansTable; }
            set
            {
                opts_CalculateSpansTable = value; OnPropertyChanged("Opts_CalculateSpansTable");
            }
        }

        private bool opts_UseAverageSpan;

        public bool Opts_UseAverageSpan
        {
            get { return opts_UseAverageSpan; }
            set
            {
                opts_UseAverageSpan = value; OnPropertyChanged("Opts_UseAverageSpan");
            }
        }

        /// <summary>
        /// This property reads and writes the same field as Opts_UseAverageSpan, inverted, so the
        /// two are always opposites and a UI can bind one option to each.
        /// </summary>
        public bool Opts_NOTUseAverageSpan
        {
            get { return !opts_UseAverageSpan; }
            set
            {
                opts_UseAverageSpan = !value; OnPropertyChanged("Opts_NOTUseAverageSpan");
            }
        }

        #endregion Checkboxes

        private string opts_RealSpans;

        public string Opts_RealSpans
        {
            get { return opts_RealSpans; }
            set
            {
                opts_RealSpans = value;
                OnPropertyChanged("Opts_RealSpans");
            }
        }

        private double opts_StartSpan;

        public double Opts_StartSpan
        {
            get { return opts_StartSpan; }
            set
            {
                opts_StartSpan = value;
                OnPropertyChanged("Opts_StartSpan");
            }
        }

        private double opts_Step;

        public double Opts_Step
        {
            get { return opts_Step; }
            set
            {
                opts_Step = value;
                OnPropertyChanged("Opts_Step");
            }
        }

        private double opts_EndSpan;

        public double Opts_EndSpan
        {
            get { return opts_EndSpan; }
            set
            {
                opts_EndSpan = value;
                OnPropertyChanged("Opts_EndSpan");
            }
        }

        #endregion Опции

        #region Команды

        private RelayCommand runCalculation;

        public RelayCommand RunCalculation
        {
            // The command is created on first read and cached, so every binding shares one
            // instance whose action runs Start on this object.
            get { return runCalculation ?? (runCalculation = new RelayCommand(obj => { Start(); })); }
        }

        private RelayCommand removeCommand;

        public System.Windows.Input.ICommand RemoveCommand
        {
            get
            {
                // The command is created lazily on first read and reused afterwards, as the other
                // commands below are.
                if (removeCommand == null)
                {
                    removeCommand = new RelayCommand(param => RemoveConductor());
                }
                return removeCommand;
            }
        }

        private void RemoveConductor()
        {
            if (selectedConductor != null) //если пытаемся удалить с пустой строки
            {
                VM_conductors.Remove(selectedConductor);
            }
        }

        private RelayCommand editCommand;

        public System.Windows.Input.ICommand EditCommand
        {
            get
            {
                if (editCommand == null)
                {
                    editCommand = new RelayCommand(param => EditConductor());
                }
                return editCommand;
            }
        }

        private void EditConductor()
        {
            // The same conductor dialog is opened with false for main conductors and with true for
            // branches.
            ConductorsWindowViewModel VM = new ConductorsWindowViewModel(false);
            ConductorsWindow window = new ConductorsWindow(VM);
            window.ShowDialog();

            // The selected conductor is changed in place rather than replaced, so it keeps its
            // position in SavedConductors and any binding to it. Nothing changes if the dialog was
            // cancelled or nothing was chosen.
            if (VM.DialogResultIsOK && selectedConductor != null && VM.SelectedConductor != null)
            {
                selectedConductor.Name = VM.SelectedConductor.Name;
                selectedConductor.Voltage = VM.SelectedConductor.Voltage;
            }
        }

        private RelayCommand addConductor;

        public RelayCommand AddConductor
        {
            get
            {
                return addConductor ?? (addConductor = new RelayCommand(obj =>
                {
                    ConductorsWindowViewModel VM = new ConductorsWindowViewModel(false);
                    ConductorsWindow window = new ConductorsWindow(VM);
                    window.ShowDialog();

                    if (VM.DialogResultIsOK && VM.SelectedConductor != null)
                    {
                        // A new main conductor takes the name and voltage chosen in the dialog.
                        // Its third constructor argument is always 1 here, the same value the
                        // default line uses in the constructor.
                        VM_conductors.Add(new VM_Conductor(VM.SelectedConductor.Name, VM.SelectedConductor.Voltage, 1));
                    }
                }));
            }
        }

        private RelayCommand removeBranchCommand;

        public System.Windows.Input.ICommand RemoveBranchCommand
        {
            get
            {
                if (removeBranchCommand == null)
                {
                    removeBranchCommand = new RelayCommand(param => RemoveBranch());
                }
                return removeBranchCommand;
            }
        }

        private void RemoveBranch()
        {
            if (selectedBranch != null) //если пытаемся удалить с пустой строки
            {
                VM_branches.Remove(selectedBranch);
            }
        }

        private RelayCommand editBranchCommand;

        public System.Windows.Input.ICommand EditBranchCommand
        {
            get
            {
                if (editBranchCommand == null)
                {
                    editBranchCommand = new RelayCommand(param => EditBranch());
                }
                return editBranchCommand;
            }
        }

        private void EditBranch()
        {
            ConductorsWindowViewModel VM = new ConductorsWindowViewModel(true);
            ConductorsWindow window = new ConductorsWindow(VM);
            window.ShowDialog();

            // Only the name is copied for a branch. The branch keeps its other values as they
            // were.
            if (VM.DialogResultIsOK && selectedBranch != null && VM.SelectedConductor != null)
            {
                selectedBranch.Name = VM.SelectedConductor.Name;
            }
        }

        private RelayCommand addBranch;

        public RelayCommand AddBranch
        {
            get
            {
                return addBranch ?? (addBranch = new RelayCommand(obj =>
                {
                    ConductorsWindowViewModel VM = new ConductorsWindowViewModel(true);
                    ConductorsWindow window = new ConductorsWindow(VM);
                    window.ShowDialog();

                    if (VM.DialogResultIsOK && VM.SelectedConductor != null)
                    {
                        VM_branches.Add(new VM_Conductor(VM.SelectedConductor.Name, 25)); //сечение определяется по названию
                    }
                }));
            }
        }

        private RelayCommand removeFittingCommand;

        public System.Windows.Input.ICommand RemoveFittingCommand
        {
            get
            {
                if (removeFittingCommand == null)
                {
                    removeFittingCommand = new RelayCommand(param => RemoveFitting());
                }
                return removeFittingCommand;
            }
        }

        private void RemoveFitting()
        {
            if (selectedFitting != null) //если пытаемся удалить с пустой строки
            {
                fittings.Remove(selectedFitting);
            }
        }

        private RelayCommand addFitting;

        public RelayCommand AddFitting
        {
            get
            {
                return addFitting ?? (addFitting = new RelayCommand(obj =>
                {
                    // Each run adds a new fitting with the same fixed values, so the list may hold
                    // duplicates.
                    fittings.Add(new Mech.Fitting("ТМ10", 12, 7, 0));
                }));
            }
        }

        #endregion Команды

        #endregion Свойства

        #region Конструкторы

        /// <summary>
        /// This constructor only creates the main conductor and fitting lists. Climat, Branches and
        /// the selections stay unset until they are assigned through their properties.
        /// </summary>
        public VM_Calculation()
        {
            VM_conductors = new ObservableCollection<VM_Conductor>();
            fittings = new ObservableCollection<Mech.Fitting>();
        }

        /// <summary>
        /// This constructor builds a ready-to-use calculation with default inputs, for a new
        /// project.
        /// </summary>
        public VM_Calculation(string _name)
        {
            name = _name; // Может быть уже задано в SaveAs()

            // The shared data set is loaded here only if no earlier code has loaded it.
            if (DAL.myDataSet == null)
                DAL.LoadData(DAL.DatabaseServerType.XML);

            //опора по умолчанию
            if (availablePoles.Contains("СВ95-3"))
                SelectedPole = "СВ95-3";
            else
                SelectedPole = availablePoles[0];

            // The pole id is set through its property, so the depth list and the drawing values
            // are refreshed first. Here the depth is set again to the first depth of the chosen
            // pole.
            SelectedDepth = availableDepths.First();

            SelectedTypeOfTerrain = "Населенная";
            SelectedTypeOfTerrainByWind = "B";

            // The terrain enums are taken from the positions of the default selections in the two
            // lists, so "Населенная" gives index 0 and "B" gives index 1.
            climat = new Mech.LineEnvironment(2, 2, 0.0, -40.0, 40.0, 1.0, 1.0,
                (Mech.LineEnvironment.TypeOfTerrain)TypesOfTerrain.IndexOf(SelectedTypeOfTerrain),
                (Mech.LineEnvironment.TypeOfTerrainByWind)TypesOfTerrainByWind.IndexOf(SelectedTypeOfTerrainByWind));

            //опции расчета
            opts_CalculateSagsTable = true;
            opts_CalculateClearanceSpan = false;
            opts_CalculateWindSpan = false;
            opts_CalculateSpansTable = false;
            opts_UseAverageSpan = false;
            // The default span list parses into seven values, 20, 30, 40.5, 40, 40, 42 and 42. It
            // uses the ';' separator and the '.' decimal point that GetSpansFromString expects.
            opts_RealSpans = "20; 30; 40.5; 40; 40; 42; 42";
            // With these defaults GetSpansFromRange yields 26 spans, from 20 to 70 in steps of 2.
            opts_StartSpan = 20.0;
            opts_Step = 2.0;
            opts_EndSpan = 70.0;

            //провода магистрали (не доступны для добавления/редактирования при запуске)
            VM_conductors = new ObservableCollection<VM_Conductor>
                                {
                                    new VM_Conductor("СИП-4 4х70", Mech.Conductor.voltage.LV, 1)
                                };

            //провода ответвлений
            VM_branches = new ObservableCollection<VM_Conductor>
                                {
                                    new VM_Conductor("СИП-4 4х25", 25.0),
                                    new VM_Conductor("СИП-4 4х25", 25.0)
                                };

            //арматура подвесов
            Mech.Fitting fittingTM10 = new Mech.Fitting("ТМ10", 12.0, 7, 0.0);
            // Only the SO99+SOT29.10 fitting goes into the default list. The other three fittings
            // are built but not added.
            Mech.Fitting fittingOGK9 = new Mech.Fitting("ОГ9", 3.0, 7, 0.0);
            Mech.Fitting fittingShF = new Mech.Fitting("ШФ (3 шт.)", 10.2, 7, 0.0);
            Mech.Fitting fittingC099_CSt29 = new Mech.Fitting("SO99+SOT29.10", 1.535, 7, 0.0);
            fittings = new ObservableCollection<Mech.Fitting>
                                 {
                                     fittingC099_CSt29
                                 };
        }

        #endregion Конструкторы

        #region Методы

        #region Глубоко скопировать объект

        /// <summary>
        /// MemberwiseClone copies every field, so reference fields not replaced below stay shared
        /// with the original. Only Climat, the main conductors, the branches, the fittings and the
        /// depth list get independent copies.
        /// </summary>
        public object Clone()
        {
            //copy this and all children
            VM_Calculation theClone = this.MemberwiseClone() as VM_Calculation; //явное приведение к VM_Calculation
            // The clone starts with no listeners of the original's, and its depth list no longer
            // follows the original's pole: it holds the depths of the pole it was cloned with.
            theClone.PropertyChanged = null;
            // The list is filled now, while this object's pole is still the one in use, so the
            // clone's depths are fixed values rather than a query that would read the original's
            // pole later.
            theClone.availableDepths = availableDepths?.ToList();
            // Cached commands capture the original's this; the clone builds its own on first use.
            theClone.runCalculation = theClone.removeCommand = theClone.editCommand = theClone.addConductor = theClone.removeBranchCommand
                = theClone.editBranchCommand = theClone.addBranch = theClone.removeFittingCommand = theClone.addFitting = null;

            // The clone gets its own climate object, so editing its temperatures or coefficients
            // does not change the original.
            theClone.Climat = (Mech.LineEnvironment)(Climat.Clone());

            // The clone gets a new collection filled with cloned items, so adding, removing or
            // editing conductors in either object leaves the other as it is.
            theClone.VM_conductors = new ObservableCollection<VM_Conductor>();
            foreach (VM_Conductor conductor in VM_conductors)
            {
                theClone.VM_conductors.Add((VM_Conductor)conductor.Clone());
            }

            theClone.VM_branches = new ObservableCollection<VM_Conductor>();
            foreach (VM_Conductor branch in VM_branches)
            {
                theClone.VM_branches.Add((VM_Conductor)branch.Clone());
            }

            // The clone has no listeners at this point, so setting Fittings through its property
            // raises PropertyChanged with nobody subscribed.
            theClone.Fittings = new ObservableCollection<Mech.Fitting>();
            foreach (Mech.Fitting fitting in Fittings)
            {
                theClone.Fittings.Add((Mech.Fitting)(fitting.Clone()));
            }

            return theClone; //неявное приведение к object
        }

        #endregion Глубоко скопировать объект

        #region Расчет

        /// <summary>
        /// Запуск расчета
        /// </summary>
        private void Start()
        {
            // The terrain choices are copied into the climate object right before the checks, so
            // the latest selections are used even though their setters do not update Climat.
            climat.typeOfTerrain = (Mech.LineEnvironment.TypeOfTerrain)TypesOfTerrain.IndexOf(SelectedTypeOfTerrain);
            climat.typeOfTerrainByWind = (Mech.LineEnvironment.TypeOfTerrainByWind)TypesOfTerrainByWind.IndexOf(SelectedTypeOfTerrainByWind);

            // Equal temperatures are also rejected, because the comparison uses <=.
            if (climat.tmax <= climat.tmin)
            {
                MessageBox.Show("Максимальная температура не может быть меньше минимальной", "Некорректные исходные данные", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The average annual temperature must lie strictly inside the range. For tmin = -40
            // and tmax = 40, the values -40 and 40 are rejected and 0 is accepted.
            if (climat.tсг <= climat.tmin || climat.tсг >= climat.tmax)
            {
                MessageBox.Show("Среднегодовая температура должна быть в пределах tmin..tmax", "Некорректные исходные данные", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            // The wind coefficient must lie between 1 and 1.3, ends included. The ice coefficient
            // below must lie between 1 and 1.5.
            if (climat.γ_pw < 1 || climat.γ_pw > 1.3)
            {
                MessageBox.Show("Региональный коэффициент по ветру должен быть в диапазоне от 1 до 1,3 (ПУЭ 2.5.54).", "Некорректные исходные данные", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            if (climat.γ_pг < 1 || climat.γ_pг > 1.5)
            {
                MessageBox.Show("Региональный коэффициент по гололеду должен быть в диапазоне от 1 до 1,5 (ПУЭ 2.5.55).", "Некорректные исходные данные", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            //создание копии экземпляра погодных факторов и установка угла
            Mech.LineEnvironment _climat = (Mech.LineEnvironment)climat.Clone();
            // The copy has φ set to π radians (180°). The original climat keeps its own angle, and
            // only ComputeWindSpan receives both objects.
            _climat.φ = 180.0 * Math.PI / 180;//происходит так: плоскость вращения провода в плоскости фигуры гирлянды
            //(φ=0), но ветер задается как будто в плоскости поперечной (φ=180).
            //т.е. φ задается в системе координат, в которой смещена ось "y", так чтобы при зацеплении гирлянды в
            //поворотной точке φ=0, а при зацеплении в подвесной точке φ=180.

            Mech.Intermediate_pole intermediatePole = CreateIntPole();

            //проверка ввода
            if (!VM_conductors.Any()) //проверка на случай, если не был введен минимум один провод магистрали
            {
                MessageBox.Show("Не заданы проводники магистрали", "Некорректные исходные данные", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            //если есть ответвления, но нет проводов магистрали ВЛ
            if (!VM_conductors.Any(n => n.Voltage == Mech.Conductor.voltage.LV) && VM_branches.Any())
            {
                MessageBox.Show("Для ответвлений к вводам необходимо задать провод магистрали ВЛ", "Некорректные исходные данные", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            //Считывание всех введенных проводов.
            List<Mech.Feeder> feeders = new List<Mech.Feeder>();

            //Группировка по названию фидера
            //группировка, проверка, создание фидеров с проводами
            var feederGroups = VM_conductors.GroupBy(n => n.FeederName); //группировка
            // Each feeder name becomes one feeder. Conductors with the same FeederName are
            // gathered together whatever their order in the list.
            foreach (var feederGroup in feederGroups)
            {
                //проверка на проводники разного напряжения внутри одного фидера
                if (feederGroup.Select(n => n.Voltage).Distinct().Count() > 1) //если более 1, то ошибка
                {
                    MessageBox.Show("Проводники разного напряжения не могут принадлежать одному фидеру", "Некорректные исходные данные", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                //создание нового фидера
                Mech.Feeder feeder = new Mech.Feeder(new List<Mech.Conductor>(), feederGroup.Key);

                //заполнение фидера проводниками
                foreach (VM_Conductor item in feederGroup)
                {
                    Mech.Conductor conductor = item.ToConductor();
                    double minClearance = conductor.GetClearance(climat.typeOfTerrain);
                    // A conductor whose height equals the minimum clearance is also rejected. Any
                    // failure ends the whole run before the report is started.
                    if (conductor.H <= minClearance)
                    {
                        MessageBox.Show($"При подвеске {conductor.Name} не соблюден допустимый габарит до земли:\n\t{minClearance} м - допустимый габарит\n\t{conductor.H} м - высота подвески",
                                        "Некорректные исходные данные", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    feeder.Conductors.Add(conductor);
                }

                //добавление фидера в список фидеров
                feeders.Add(feeder);
            }

            //заполнение ответвлений
            List<Mech.Branch> branches = new List<Mech.Branch>();
            foreach (VM_Conductor branch in VM_branches)
            {
                // Every branch entry goes into the variant, including any duplicates such as the
                // two equal default branches.
                branches.Add(branch.ToBranch());
            }

            //Создание сборки магистрали
            Mech.Variant variant = new Mech.Variant(feeders, branches, fittings);

            //формирование массива вариантов (требуется в последней таблице)
            List<Mech.Variant> variants = new List<Mech.Variant> { variant };

            // If the dialog is cancelled, nothing is written and the method returns after the
            // block below.
            string path = Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop), "Mech.pdf");

            //Запись в PDF
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog
            {
                FileName = Name + ".pdf",
                DefaultExt = ".pdf",
                Filter = "PDF documents (.pdf)|*.pdf"
            };

            // Process save file dialog box results 
            if (saveFileDialog.ShowDialog() == true)
            {
                path = saveFileDialog.FileName;

                // The report is built in a fixed order: the input data first (climate, pole, wire
                // table), then each optional table in the order of the checks below.
                Mech.OutPDF op = new Mech.OutPDF();
                op.WriteHeader("Исходные данные", 1);
                climat.WriteToPDF(op);
                intermediatePole.WriteToPDF(op);
                variant.WriteTableOfWires(climat, op);

                if (opts_CalculateSagsTable)
                {
                    // With average span on, the span list comes from the user's text. Otherwise
                    // the spans are the even steps from Opts_StartSpan to Opts_EndSpan.
                    if (opts_UseAverageSpan)
                    {
                        List<double> realSpans = GetSpansFromString();

                        if (realSpans.Any())
                        {
                            //это провисания при расчете длин полиэтиленовых колец для уставки ненатягивающихся дистанционных распорок
                            Mech.Engine.CalculateSagsTable(variant, climat, realSpans, true, op, false);
                        }
                        else
                        {
                            // Returning here skips the rest of the report and the save, so no file
                            // is written when the span text gives no numbers.
                            MessageBox.Show("Не удалось распознать список пролетов в анкерном участке.\nИспользуйте ';' для разделения пролетов,\nточку - в качестве разделителя целой и дробной части");
                            return;
                        }
                    }
                    else
                    {
                        Mech.Engine.CalculateSagsTable(variant, climat, GetSpansFromRange(opts_StartSpan, opts_Step, opts_EndSpan), false, op, false);
                    }
                }

                if (opts_CalculateClearanceSpan)
                {
                    Mech.Engine.ComputeAllUniqueClearanceSpans(climat, variant, op);
                }

                if (opts_CalculateWindSpan)
                {
                    Mech.Engine.ComputeWindSpan(climat, _climat, variant, intermediatePole, op, true);
                }

                if (opts_CalculateSpansTable)
                {
                    // CalculateSpansTable is given the list of variants, which here holds only the
                    // one variant built above.
                    Mech.Engine.CalculateSpansTable(variants, intermediatePole, climat, op);
                }

                // Errors from saving the file or opening it are shown to the user instead of being
                // raised.
                try
                {
                    op.Save(path);
                    // Process.Start with a file path opens the saved PDF in the program the shell
                    // has registered for that type.
                    Process.Start(path);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private List<double> GetSpansFromString()
        {
            List<double> Result = new List<double>();
            // Empty pieces are dropped, so "20;;30;" gives the two items "20" and "30".
            foreach (var item in opts_RealSpans.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                double number;
                // NumberStyles.AllowDecimalPoint does not allow surrounding spaces, so Trim is
                // needed first. With the en-US culture only '.' is a decimal point. Items such as
                // "40,5", "-20" or "1e2" fail to parse and are skipped without notice.
                if (double.TryParse(item.Trim(), NumberStyles.AllowDecimalPoint, CultureInfo.GetCultureInfo("en-US"), out number))
                {
                    Result.Add(number);
                }
            }

            return Result;
        }

        /// <summary>
        /// Ищет табличные пролеты
        /// </summary>
        /// <param name="spanMin">Начальный пролет</param>
        /// <param name="spanStep">Шаг между пролетами</param>
        /// <param name="spanMax">Конечный пролет</param>
        /// <returns></returns>
        private static List<double> GetSpansFromRange(double spanMin, double spanStep, double spanMax)
        {
            // The count is rounded down, so no span lies beyond spanMax: 20..70 with step 2 gives
            // 50 / 2 + 1 = 26 spans (20, 22, ..., 70), and with step 3 it gives 17 (20, ..., 68).
            // A step of zero or less gives spanMin alone. If spanMax is below spanMin, the count is
            // zero or negative and the list is empty.
            int count = spanStep > 0 ? (int)Math.Floor((spanMax - spanMin) / spanStep + 1e-9) + 1 : 1;

            List<double> spans = new List<double>();
            for (int i = 0; i < count; i++)
            {
                // Each span is computed from its index, so rounding errors do not build up over
                // the loop. Because the count uses a slightly raised quotient, a result such as
                // 24.9999999999 still counts as 25 steps.
                spans.Add(spanMin + i * spanStep);
            }
            return spans;
        }

        public Mech.Intermediate_pole CreateIntPole()
        {
            // The key values are in the order pole id then depth, which must match the order of
            // the primary key columns of the table for Rows.Find to match.
            object[] primaryKey = { selectedPole, selectedDepth };

            var rowIntPole = DAL.myDataSet.Tables["intemediate_poles"].Rows.Find(primaryKey);
            // A pole id and depth pair with no row gives null instead of a pole.
            if (rowIntPole == null)
                return null;

            // The pole is built from its table row by column name, so the table must have these
            // columns with these types.
            return new Mech.Intermediate_pole(rowIntPole.Field<string>("id"), rowIntPole.Field<double>("moment"), rowIntPole.Field<double>("length"),
                rowIntPole.Field<double>("depth"), rowIntPole.Field<double>("area"), rowIntPole.Field<double>("aboveground_weight"),
                rowIntPole.Field<double>("flexure"), rowIntPole.Field<double>("beta"), rowIntPole.Field<double>("aerodynamic_coeff"));
        }

        private static ObservableCollection<string> GetAvailablePoles()
        {
            // The field initializer calls this before any constructor body, so the data set is
            // loaded here when no earlier instance has loaded it.
            if (DAL.myDataSet == null)
                DAL.LoadData(DAL.DatabaseServerType.XML);
            ObservableCollection<string> Result = new ObservableCollection<string>();
            // Grouping by id yields each pole id once, in the order of its first row, although a
            // pole has one row for each depth.
            var Groups = from r in DAL.myDataSet.Tables["intemediate_poles"].AsEnumerable() group r by r.Field<string>("id");

            foreach (var group in Groups)
            {
                Result.Add(group.Key);
            }

            return Result;
        }

        #endregion Расчет

        #region Реализация INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        internal void OnPropertyChanged(string prop)
        {
            // Nothing is raised when there are no listeners. A clone starts with none.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }

        #endregion Реализация INotifyPropertyChanged

        #endregion Методы
    }
}
