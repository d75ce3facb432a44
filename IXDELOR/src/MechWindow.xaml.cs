/*
 * Backs a WPF window that edits named mechanical calculations, keeps them as a saved list in an
 * XML file, and runs them in batches into one PDF report. MechWindow loads the view model through
 * Mech_General_ViewModel.Open, binds it as DataContext, counts validation errors to enable or
 * disable the run button, and filters typed characters in numeric text boxes. The view model keeps
 * a Models list that is persisted, plus a CurrentModel that the user edits; save, delete and open
 * commands move entries between the two by name. NaturalComparator orders calculation names so
 * that embedded numbers sort by value.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.OleDb;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using Mech;

namespace IXDELOR
{
    /// <summary>
    /// Логика взаимодействия для MechWindow.xaml
    /// </summary>
    public partial class MechWindow : Window
    {
        /// <summary>
        /// Running total of binding validation errors reported to this window; Added raises it and
        /// Removed lowers it, so it is zero only when every reported error has been cleared.
        /// </summary>
        int errorCount;
        public MechWindow()
        {
            InitializeComponent();
            btn_AllVariants.Visibility = System.Windows.Visibility.Collapsed;
            // Open falls back to a fresh view model when the file is missing or unreadable, so the
            // window always gets a non-null DataContext.
            Mech_General_ViewModel mechs = Mech_General_ViewModel.Open();
            DataContext = mechs;
            saveButton.DataContext = mechs;
            deleteButton.DataContext = mechs;
            // Validation.Error bubbles up from child controls whose bindings raise it, so one
            // handler on the window sees every field.
            AddHandler(Validation.ErrorEvent, new RoutedEventHandler(OnErrorEvent));
        }
        private void OnErrorEvent(object sender, RoutedEventArgs e)
        {
            var args = e as ValidationErrorEventArgs;
            if (args == null)
            {
                throw new Exception("Unexpected event args");
            }

            switch (args.Action)
            {
                case ValidationErrorEventAction.Added:
                    errorCount++;
                    break;
                case ValidationErrorEventAction.Removed:
                    errorCount--;
                    break;
                default:
                    throw new Exception("Unknown action");
            }

            // Example: two fields become invalid (count 2), then one is fixed (count 1), and the
            // button stays disabled until the second is fixed too.
            btn_RunCalculation.IsEnabled = (errorCount == 0);
        }        

        /// <summary>
        /// Cancels any typed text that is not one digit, a point or a minus sign; setting Handled
        /// stops the text from reaching the box. Each piece of composed text is compared as a whole
        /// string, so a multi-character chunk such as "12" is rejected.
        /// </summary>
        private void tb_PreviewTextInput_NumbersOnly(object sender, TextCompositionEventArgs e)
        {
            if (e.Text != "0" && e.Text != "1" && e.Text != "2" && e.Text != "3" && e.Text != "4" && e.Text != "5" && e.Text != "6" && e.Text != "7" && e.Text != "8" && e.Text != "9"
                && e.Text != "." && e.Text != "-")
                e.Handled = true;
        }
        /// <summary>
        /// Same filter as above, but without the minus sign, so only non-negative digits and a
        /// point get through.
        /// </summary>
        private void tb_PreviewTextInput_PositiveNumbersOnly(object sender, TextCompositionEventArgs e)
        {
            if (e.Text != "0" && e.Text != "1" && e.Text != "2" && e.Text != "3" && e.Text != "4" && e.Text != "5" && e.Text != "6" && e.Text != "7" && e.Text != "8" && e.Text != "9"
                && e.Text != ".")
                e.Handled = true;
        }
        /// <summary>
        /// Allows digits, a point and a semicolon, which lets several positive numbers be typed
        /// into one box separated by ';'.
        /// </summary>
        private void tb_PreviewTextInput_PositiveNumbersAndSemicilons(object sender, TextCompositionEventArgs e)
        {
            if (e.Text != "0" && e.Text != "1" && e.Text != "2" && e.Text != "3" && e.Text != "4" && e.Text != "5" && e.Text != "6" && e.Text != "7" && e.Text != "8" && e.Text != "9"
                && e.Text != "." && e.Text != ";")
                e.Handled = true;
        }
    }

    /// <summary>
    /// Holds the saved calculations and the one being edited, and exposes commands bound to the
    /// window's buttons. Only Models is written to the XML file, because CurrentModel is excluded
    /// from serialization.
    /// </summary>
    [Serializable]
    public class Mech_General_ViewModel : INotifyPropertyChanged
    {
        //constructor
        public Mech_General_ViewModel(bool withDefaultModel)
        {
            // Starts with a single calculation and makes CurrentModel a Clone of it, so the editor
            // works on a separate object from the list entry.
            Models = new ObservableCollection<VM_Calculation>();
            VM_Calculation model = new VM_Calculation("Расчет N1");
            Models.Add(model);
            currentModel = (VM_Calculation)Models[0].Clone();
        }
        /// <summary>
        /// XmlSerializer needs a parameterless constructor; Open then fills Models from the file
        /// and sets currentModel itself.
        /// </summary>
        public Mech_General_ViewModel()
        {
            Models = new ObservableCollection<VM_Calculation>();
        }

        /// <summary>
        /// Shared by Open, SaveCalculation and DeleteCalculation, so all reads and writes go to the
        /// same file.
        /// </summary>
        private static string configFileName = Path.Combine(DAL.resourcesFolder, "mechsaves.xml");
        //FIELDS
        private ObservableCollection<VM_Calculation> models;
        /// <summary>
        /// The calculation shown in the editor; the commands always assign it a Clone of a Models
        /// entry and never the entry itself.
        /// </summary>
        private VM_Calculation currentModel;

        /// <summary>
        /// Created lazily by the command getters below, so each property returns the same
        /// RelayCommand instance on every get.
        /// </summary>
        private RelayCommand saveCalculation;
        private RelayCommand deleteCalculation;
        private RelayCommand openCalculation;
        private RelayCommand runBatchCalculation;
        //PROPERTIES
        public ObservableCollection<VM_Calculation> Models
        {
            get
            {
                return models;
            }
            set
            {
                models = value;
                OnPropertyChanged("Models");
            }
        }
        /// <summary>
        /// Left out of the XML so that only the saved list is persisted; after loading, Open
        /// rebuilds it from Models[0].
        /// </summary>
        [XmlIgnore]
        public VM_Calculation CurrentModel
        {
            get
            {
                return currentModel;
            }
            set
            {
                currentModel = value;
                OnPropertyChanged("CurrentModel");
            }
        }
        //COMMANDS
        public RelayCommand SaveCalculation
        {
            get
            {
                return saveCalculation ??
                  (saveCalculation = new RelayCommand(obj =>
                  {
                      // Names act as keys: saving under an existing name replaces that entry only
                      // after the user confirms, and Cancel leaves both the list and the file
                      // unchanged.
                      if (Models.Any(n => n.Name == currentModel.Name)) //если уже есть такая модель
                      {
                          if (MessageBox.Show("Такое имя уже есть. Заменить?", "Сохранение", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                          {
                              // The old entry is removed and the Clone is appended, so a replaced
                              // calculation moves to the end of the list.
                              Models.Remove(Models.Where(n => n.Name == currentModel.Name).First());
                              Models.Add((VM_Calculation)currentModel.Clone());
                          }
                          else return;
                      }
                      else Models.Add((VM_Calculation)currentModel.Clone());
                      
                      // FileMode.Create overwrites the whole file with the current Models list
                      // each time, rather than appending.
                      XmlSerializer formatter = new XmlSerializer(typeof(Mech_General_ViewModel));
                      using (FileStream fs = new FileStream(configFileName, FileMode.Create, FileAccess.Write, FileShare.None))
                      {
                          formatter.Serialize(fs, this);
                      }                      
                  }));
            }
        }
        public RelayCommand DeleteCalculation
        {
            get
            {
                return deleteCalculation ??
                  (deleteCalculation = new RelayCommand(obj =>
                  {
                      // The current calculation has never been saved under its name, so "deleting"
                      // it only throws away the edits and shows the first saved entry again; the
                      // file is not rewritten on this branch.
                      if (!Models.Any(n => n.Name == currentModel.Name))
                      {
                          if(MessageBox.Show($"Удалить {currentModel.Name}?", "Удаление", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                          {
                              // Keeps Models non-empty so that Models[0] is always available, both
                              // here and in Open on the next start.
                              if(Models.Count == 0)
                              {
                                  VM_Calculation model = new VM_Calculation("Новый расчет");
                                  Models.Add(model);
                              }
                              CurrentModel = (VM_Calculation)Models[0].Clone();
                          }                          
                      }
                      else
                      {
                          // A saved calculation is removed from the list, the editor falls back to
                          // the first remaining one (or a new default), and the file is rewritten.
                          if(MessageBox.Show($"Удалить {currentModel.Name} из списка сохраненных расчетов?", "Удаление", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
                          {
                              Models.Remove(Models.Where(n => n.Name == currentModel.Name).First());
                              if (Models.Count == 0)
                              {
                                  VM_Calculation model = new VM_Calculation("Новый расчет");
                                  Models.Add(model);
                              }
                              CurrentModel = (VM_Calculation)Models[0].Clone();
                              XmlSerializer formatter = new XmlSerializer(typeof(Mech_General_ViewModel));
                              using (FileStream fs = new FileStream(configFileName, FileMode.Create, FileAccess.Write, FileShare.None))
                              {
                                  formatter.Serialize(fs, this);
                              }
                          }
                          
                      }
                  }));
            }
        }
        public RelayCommand OpenCalculation
        {
            get
            {
                return openCalculation ??
                  (openCalculation = new RelayCommand(obj =>
                  {
                    // The command parameter must be a calculation name; any other parameter is
                    // ignored. First throws if no saved entry has that name.
                    if (obj is string chosenName)
                    {
                        CurrentModel = (VM_Calculation)Models.Where(n => n.Name == chosenName).First().Clone();
                    }
                  }));
            }
        }
        public RelayCommand RunBatchCalculation
        {
            get
            {
                return runBatchCalculation ??
                  (runBatchCalculation = new RelayCommand(obj =>
                  {
                    // Replaced by the dialog's path when the user confirms; if the dialog is
                    // cancelled, the command returns before any calculation runs.
                    string filePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "Mech.pdf");
                    SaveFileDialog saveFileDialog = new SaveFileDialog();
                    saveFileDialog.FileName = "Расчет.pdf";
                    saveFileDialog.DefaultExt = ".pdf";
                    saveFileDialog.Filter = "PDF documents (.pdf)|*.pdf";
                    bool? dialogResult = saveFileDialog.ShowDialog();
                    if (dialogResult == true)
                    {
                        filePath = saveFileDialog.FileName;
                    }
                    else
                        return;

                    OutPDF pdf = new OutPDF();                    

                    // Names are sorted naturally, then grouped by the pole and the depth joined as
                    // text. For example, pole "A" with depth 2 gives key "A2", so every
                    // calculation sharing that key is computed together as one set of variants.
                    foreach (var variantFolder in Models.OrderBy(n => n.Name, new NaturalComparator()).GroupBy(n => n.SelectedPole + n.SelectedDepth.ToString()))
                    {
                        // The climate and the intermediate pole are taken from the first
                        // calculation in the group and apply to all variants in that group.
                        LineEnvironment climat = variantFolder.First().Climat;
                        if (climat.tmax <= climat.tmin)
                        {
                            MessageBox.Show("Максимальная температура не может быть меньше минимальной", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                        // Example: with tmin -40 and tmax 40, a yearly mean of -40 or 40 is
                        // rejected, and the allowed range is strictly between them.
                        if (climat.tсг <= climat.tmin || climat.tсг >= climat.tmax)
                        {
                            MessageBox.Show("Среднегодовая температура должна быть в пределах tmin..tmax", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                        Mech.LineEnvironment locClimat = (Mech.LineEnvironment)climat.Clone();
                        locClimat.φ = Math.PI;
                        Mech.Intermediate_pole interPole = variantFolder.First().CreateIntPole();
                        List<Variant> variants = new List<Variant>();
                        foreach (var vm in variantFolder)
                        {
                            // Any failed check shows a warning and returns from the whole command,
                            // so nothing is saved even if earlier groups were already computed.
                            if(!vm.SavedConductors.Any())
                            {
                                MessageBox.Show("Не заданы проводники магистрали", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return;
                            }
                            // Branches can be calculated only when at least one conductor has
                            // LV voltage.
                            if (!vm.SavedConductors.Any(n => n.Voltage==Mech.Conductor.voltage.LV) && vm.Branches.Any())
                            {
                                MessageBox.Show("Для ответвлений к вводам необходимо задать провод магистрали ВЛ", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return;
                            }
                            List<Feeder> feeders = new List<Feeder>();
                            // Conductors are grouped into feeders by FeederName; each feeder
                            // receives converted Mech.Conductor objects in the order they were
                            // saved.
                            foreach (var feederGroup in vm.SavedConductors.GroupBy(n => n.FeederName))
                            {
                                // A feeder whose conductors have more than one distinct Voltage
                                // value is rejected.
                                if (feederGroup.Select(n => n.Voltage).Distinct().Count() > 1)
                                {
                                    MessageBox.Show("Проводники разного напряжения не могут принадлежать одному фидеру", "Ошибка", MessageBoxButton.OK, MessageBoxImage.Warning);
                                    return;
                                }
                                Feeder feeder = new Feeder(new List<Mech.Conductor>(), feederGroup.Key);
                                foreach (var conductor in feederGroup)
                                {
                                    feeder.Conductors.Add(conductor.ToConductor());
                                }
                                feeders.Add(feeder);
                            }
                            List<Branch> branches = new List<Branch>();
                            foreach (var branch in vm.Branches)
                            {
                                branches.Add(branch.ToBranch());
                            }
                            // One Variant per calculation, built from its feeders, branches and
                            // fittings.
                            variants.Add(new Variant(feeders, branches, vm.Fittings));
                        }
                        // Every group writes into the same OutPDF, so the file saved below holds
                        // the results of all groups in the sorted order.
                        Mech.Engine.CalculateSpansTable(variants, interPole, climat, pdf);
                    }
                    // Errors from saving the PDF or launching the program that opens it are shown
                    // to the user instead of propagating.
                    try
                    {
                        pdf.Save(filePath);
                        System.Diagnostics.Process.Start(filePath);
                    }
                    catch (Exception exception)
                    {
                        MessageBox.Show(exception.Message);
                    }
                  }));
            }
        }

        //METHODS
        public static Mech_General_ViewModel Open()
        {
            // Reads the saved list if the file exists; otherwise, or on any read error, the user
            // gets the default single-calculation model.
            if (File.Exists(configFileName))
            {
                try
                {
                    using (System.IO.FileStream stream = File.OpenRead(configFileName))
                    {
                        XmlSerializer formatter = new XmlSerializer(typeof(Mech_General_ViewModel));
                        Mech_General_ViewModel res = formatter.Deserialize(stream) as Mech_General_ViewModel;
                        // A file that holds an empty Models list fails at Models[0]; the catch
                        // below then shows the message and returns the default model.
                        res.currentModel = (VM_Calculation)res.Models[0].Clone();
                        return res;
                    }
                }

                catch (Exception exception)
                {
                    // The exception text is shown before the fallback, and the file itself is left
                    // as it is until the next save overwrites it.
                    MessageBox.Show(exception.Message);
                    return new Mech_General_ViewModel(true);
                }
            }
            else
                return new Mech_General_ViewModel(true);
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged so bindings to Models or CurrentModel refresh when those
        /// properties are replaced.
        /// </summary>
        internal void OnPropertyChanged(string prop)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
            }
        }
        #endregion        
    }

    /// <summary>
    /// Compares strings by splitting them into alternating runs of digits and non-digits and
    /// comparing the runs in pairs. Digit runs compare by integer value and other runs compare as
    /// text, so "Расчет N2" sorts before "Расчет N10".
    /// </summary>
    public class NaturalComparator : IComparer<string>
    {
        /// <summary>
        /// Are these chars that are in the same chunk or different chunks.  EG:
        ///        all these are in the same chunk
        ///             this can be characters too 
        ///             4342
        ///             0000000066
        ///             999999
        ///        
        /// </summary>
        private bool InChunk(char ch, char otherCh)
        {
            //default to alphanumeric
            ChunkType type = ChunkType.Alphanumeric;
            if (char.IsDigit(otherCh))
            {
                type = ChunkType.Numeric;
            }

            // A character belongs to the current chunk when it is of the same kind as the chunk's
            // first character: both digits, or both non-digits.
            if ((type == ChunkType.Alphanumeric && char.IsDigit(ch)) || (type == ChunkType.Numeric && !char.IsDigit(ch)))
            {
                return false;
            }
            return true;
        }

        // Compare string pair
        public int Compare(string x, string y)
        {

            //get rid of null
            if (x == null || y == null)
            {
                // A null on either side counts as equal to anything, including another null.
                return 0;
            }

            // Walk both strings
            int xIndex = 0, yIndex = 0;
            int chunkResult = 0;
            int yNumber = 0;
            // Each pass takes one chunk from each string and compares them; the first pair that
            // differs decides the result.
            while (xIndex < x.Length || yIndex < y.Length)
            {
                // x is out of chars?? if so y is larger
                if (xIndex >= x.Length)
                {
                    // x ran out of chunks while y still has some, so the shorter string sorts
                    // first when all earlier chunks were equal.
                    return -1;
                }
                // y is out of chars?? if so x is larger
                if (yIndex >= y.Length)
                {
                    return 1;
                }
                // current char from x 
                char xCh = x[xIndex];
                // current char from y
                char yCh = y[yIndex];
                // New builders are made for each chunk pair, so a chunk never carries characters
                // over from the previous pass.
                StringBuilder xChars = new StringBuilder();
                StringBuilder yChars = new StringBuilder();
                //build x chunk
                while (xIndex < x.Length && (xChars.Length == 0 || InChunk(xCh, xChars[0])))
                {
                    // Reads ahead one character, so that the loop condition can test whether the
                    // next character still belongs to the chunk.
                    xChars.Append(xCh);
                    xIndex++;
                    if (xIndex < x.Length)
                    {
                        xCh = x[xIndex];
                    }
                }
                //build y chunk
                while (yIndex < y.Length && (yChars.Length == 0 || InChunk(yCh, yChars[0])))
                {
                    yChars.Append(yCh);
                    yIndex++;
                   
                        if (yIndex < y.Length)
                    {                       
                            yCh = y[yIndex];
                    }
                    

                }
                // calc chunk result
                chunkResult = 0;
                // Do numeric sort
                if (char.IsDigit(xChars[0]) && char.IsDigit(yChars[0]))
                {
                    // Leading zeros do not matter, so "007" and "7" are equal and the comparison
                    // moves on to the next chunk. A digit run too large for int makes
                    // Convert.ToInt32 throw.
                    int xNumber = Convert.ToInt32(xChars.ToString());
                    yNumber = Convert.ToInt32(yChars.ToString());
                    if (xNumber < yNumber)
                    {
                        chunkResult = -1;
                    }
                    if (xNumber > yNumber)
                    {
                        chunkResult = 1;
                    }



                }
                else
                {
                    // Pairs where either chunk is non-numeric use string.CompareTo, which is
                    // culture-sensitive; a digit chunk against a letter chunk is decided here as
                    // text.
                    chunkResult = xChars.ToString().CompareTo(yChars.ToString());
                }
                // Return the chunk result if it is not 0
                if (chunkResult != 0)
                {
                    return chunkResult;
                }
            }
            // Both strings ended together with every chunk pair equal, for example "a01" and "a1".
            return 0;
        }

        // Our type of chunk
        private enum ChunkType { Alphanumeric, Numeric };


    }
}
