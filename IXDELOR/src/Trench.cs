/*
 * Models a pipe trench laid along a drawing polyline: its cross-section (bottom width, depth, sand
 * layer, slope angle) gives trapezium areas per metre and rounded volumes per 100 m, and each
 * setter raises change notifications for the values derived from it. A trench is either standard,
 * where width and depth come from the "types_of_trenches" row whose key equals Name, or custom,
 * where the fields are used and Name is rebuilt as "WidthxDepthxSand". Objects are built from a
 * "trenches" database row or from the XML stored on a drawing entity, written back through
 * ToXElement and SaveToDWG, and turned into bill-of-materials lines with quantities per metre
 * multiplied by Length.
 */
using System;
using System.Data;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using System.Windows.Forms;

using System.ComponentModel;
using System.Xml.Linq;
using System.Globalization;
using System.Windows.Data;

namespace IXDELOR
{
	/// <summary>
	/// Объекты этого класса являются объектами прокладки трубы
	/// <seealso cref="DwgObject"/>
	/// </summary>
	public class Trench : CADPolyLine
	{
		/// <summary>
		/// Sand layer thickness used in standard mode and when a trench is built from a database
		/// row.
		/// </summary>
		const double SANDLAYER_DEFAULT = 0.3;

		/// <summary>
		/// Backing values for custom mode. In standard mode the Width and Depth getters ignore
		/// these and read the table, but the setters still store them.
		/// </summary>
		double width;
		double depth;
		double sandLlayer;
		/// <summary>
		/// Угол укосин(наклона) траншеи в градусах. 
		/// Используется при расчёте поперечной площади траншеи
		/// </summary>
		int tiltAngle;
		bool isStandard;
		String selectedStandardTrench;

		/// <summary>
		/// Built once when the type is first used, so DAL.myDataSet and its "types_of_trenches"
		/// table must already be loaded by then.
		/// </summary>
		private static ObservableCollection<String> avaliableStadardTrenches = GetTypesOfTrenches();

		//источник информации для создания спецификации
		override public double Length
		{
			get
			{
				// Prefers the user-entered length when UseRedefLength is set; otherwise uses the
				// length cached from the polyline by the drawing constructor.
				if (UseRedefLength)
					return Length_redef;
				else
					return Length_dwg;
			}
		}

		/// <summary>
		/// Ширина по дну
		/// </summary>
		public double Width
		{
			get
			{
				// Looks the row up by Name as its primary key. This relies on the IsStandard and
				// SelectedStandardTrench setters setting Name to the row id whenever standard mode
				// is on.
				if (IsStandard)
					return IXDELOR.DAL.myDataSet.Tables["types_of_trenches"].Rows.Find(Name).Field<double>("width");
				return width;
			}
			set
			{
				// Name is rebuilt only in custom mode and is formatted with the current culture.
				// For example, 0.6, 1.2 and 0.3 give "0.6x1.2x0.3" under a culture that uses a
				// decimal point.
				width = value;
				if (!IsStandard)
					Name = String.Format("{0}x{1}x{2}", Width, Depth, SandLlayer);
				// The 100 m values are computed on every read, so their notifications have to be
				// raised here for bound views to refresh.
				OnPropertyChanged("Width");
				OnPropertyChanged("Digging_100m");
				OnPropertyChanged("Backfilling_100m");
				OnPropertyChanged("AmountOfSand_100m");
			}
		}

		/// <summary>
		/// Глубина
		/// </summary>
		public double Depth
		{
			get
			{
				if (IsStandard)
					return IXDELOR.DAL.myDataSet.Tables["types_of_trenches"].Rows.Find(Name).Field<double>("depth");
				return depth;
			}
			set
			{
				depth = value;
				if (!IsStandard)
					Name = String.Format("{0}x{1}x{2}", Width, Depth, SandLlayer);
				OnPropertyChanged("Depth");
				OnPropertyChanged("Digging_100m");
				OnPropertyChanged("Backfilling_100m");
				OnPropertyChanged("AmountOfSand_100m");
			}
		}

		public double SandLlayer
		{
			get
			{
				if (IsStandard)
					return SANDLAYER_DEFAULT;
				return sandLlayer;
			}
			set
			{
				// Standard mode still reports the constant, so a value set here only takes effect
				// in custom mode.
				sandLlayer = value;
				if (!IsStandard)
					Name = String.Format("{0}x{1}x{2}", Width, Depth, SandLlayer);
				OnPropertyChanged("SandLlayer");
				OnPropertyChanged("Digging_100m");
				OnPropertyChanged("Backfilling_100m");
				OnPropertyChanged("AmountOfSand_100m");
			}
		}

		/// <summary>
		/// Угол наклона откосов траншеи в градусах
		/// </summary>
		public int TiltAngle
		{
			get
			{
				return tiltAngle;
			}
			set
			{
				// Name is not rebuilt here because the angle is not part of the "WidthxDepthxSand"
				// name.
				tiltAngle = value;
				OnPropertyChanged("TiltAngle");
				OnPropertyChanged("Digging_100m");
				OnPropertyChanged("Backfilling_100m");
				OnPropertyChanged("AmountOfSand_100m");
			}
		}

		public double Digging_1m
		{
			get
			{
				// Full excavated cross-section. With width 0.6, depth 1 and a 45° angle (tan = 1),
				// the area is 1·(0.6 + 1·1) = 1.6.
				return GetAreaOfaTrapezium(Width, Depth, TiltAngle);
			}
		}

		public double Backfilling_1m
		{
			get
			{
				// Backfill is the part of the section above the sand. Continuing the example, 1.6
				// − 0.27 = 1.33.
				return Digging_1m - AmountOfSand_1m;
			}
		}

		public double AmountOfSand_1m
		{
			get
			{
				// The sand is a trapezium from the bottom of the trench with the same slope. With
				// width 0.6, sand 0.3 and 45°, the area is 0.3·(0.6 + 0.3) = 0.27.
				return GetAreaOfaTrapezium(Width, SandLlayer, TiltAngle);
			}
		}


		public double Digging_100m
		{
			get
			{
				// Scaled to 100 m and rounded to one decimal, so 1.6 gives 160.0 and 0.27 gives
				// 27.0.
				return Math.Round(Digging_1m * 100, 1);
			}
		}

		public double Backfilling_100m
		{
			get
			{
				return Math.Round(Backfilling_1m * 100, 1);
			}
		}

		public double AmountOfSand_100m
		{
			get
			{
				return Math.Round(AmountOfSand_1m * 100, 1);
			}
		}

		/// <summary>
		/// Тип траншеи - стандартный, который можно выбирать из списка или другой
		/// </summary>
		public bool IsStandard
		{
			get
			{
				return isStandard;
			}
			set
			{
				// The flag is assigned before Width and Depth are set, so their setters see
				// standard mode and leave Name as the row id. If the selected type is not a table
				// key, Name becomes "Not found!" and the flag is turned back off, but the
				// notifications below are still raised. Turning the flag off rebuilds the custom
				// name from the current values.
				isStandard = value;
				if (isStandard)
					if (IXDELOR.DAL.myDataSet.Tables["types_of_trenches"].Rows.Contains(SelectedStandardTrench))
					{
						Name = SelectedStandardTrench;
						var requiredRow = IXDELOR.DAL.myDataSet.Tables["types_of_trenches"].Rows.Find(SelectedStandardTrench);
						Width = requiredRow.Field<double>("width");
						Depth = requiredRow.Field<double>("depth");
						SandLlayer = SANDLAYER_DEFAULT;
					}
					else
					{
						Name = "Not found!";
						isStandard = false;
					}

				else
					Name = String.Format("{0}x{1}x{2}", Width, Depth, SandLlayer);

				OnPropertyChanged("IsStandard");
				OnPropertyChanged("IsNotStandard");
				OnPropertyChanged("Digging_100m");
				OnPropertyChanged("Backfilling_100m");
				OnPropertyChanged("AmountOfSand_100m");
			}
		}

		public bool IsNotStandard
		{
			get
			{
				return !isStandard;
			}
			set
			{
				// Runs the same steps as the IsStandard setter with the value inverted, so either
				// of two opposite bound options can switch the mode.
				isStandard = !value;
				if (isStandard)
					if (IXDELOR.DAL.myDataSet.Tables["types_of_trenches"].Rows.Contains(SelectedStandardTrench))
					{
						Name = SelectedStandardTrench;
						var requiredRow = IXDELOR.DAL.myDataSet.Tables["types_of_trenches"].Rows.Find(SelectedStandardTrench);
						Width = requiredRow.Field<double>("width");
						Depth = requiredRow.Field<double>("depth");
						SandLlayer = SANDLAYER_DEFAULT;
					}
					else
					{
						Name = "Not found!";
						isStandard = false;
					}

				else
					Name = String.Format("{0}x{1}x{2}", Width, Depth, SandLlayer);

				OnPropertyChanged("IsStandard");
				OnPropertyChanged("IsNotStandard");
				OnPropertyChanged("Digging_100m");
				OnPropertyChanged("Backfilling_100m");
				OnPropertyChanged("AmountOfSand_100m");
			}
		}

		public static ObservableCollection<string> AvaliableStandardTrenches
		{
			get
			{
				return avaliableStadardTrenches;
			}
		}

		public String SelectedStandardTrench
		{
			get
			{
				return selectedStandardTrench;
			}
			set
			{
				// In custom mode only the selection is stored and the setter returns early, so no
				// change notification is raised for it.
				selectedStandardTrench = value;
				if (!isStandard)
					return;
				// In standard mode the selection takes effect at once: Name and the dimensions are
				// loaded from the chosen row, with the same "Not found!" fallback as IsStandard.
				if (IXDELOR.DAL.myDataSet.Tables["types_of_trenches"].Rows.Contains(SelectedStandardTrench))
				{
					Name = SelectedStandardTrench;
					var requiredRow = IXDELOR.DAL.myDataSet.Tables["types_of_trenches"].Rows.Find(SelectedStandardTrench);
					Width = requiredRow.Field<double>("width");
					Depth = requiredRow.Field<double>("depth");
					SandLlayer = SANDLAYER_DEFAULT;
				}
				else
				{
					Name = "Not found!";
					isStandard = false;
				}
				OnPropertyChanged("SelectedStandardTrench");
				OnPropertyChanged("Digging_100m");
				OnPropertyChanged("Backfilling_100m");
				OnPropertyChanged("AmountOfSand_100m");
			}
		}

		/// <summary>
		/// Конструирует траншею сразу по её идентификатору в общей таблице(БД)
		/// </summary>
		/// <param name="id">идентификатор в общей базе данных</param>
		public Trench(String id)
		{
			// A null id throws. An unknown id shows an error box and returns early, leaving Name,
			// Parts and the other members unset.
			if (id == null)
				throw new ArgumentNullException("id");
			if (IXDELOR.DAL.myDataSet.Tables["trenches"].Rows.Contains(id) == false)
			{
				System.Windows.Forms.MessageBox.Show(IXDELOR.Properties.Res_Strings.err_UnknownDwgobject, IXDELOR.Properties.Res_Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			var dataSetRow = IXDELOR.DAL.myDataSet.Tables["trenches"].Rows.Find(id);

			// No drawing entity exists yet, so SaveToDWG has no entity to write to until ObjId is
			// set elsewhere.
			ObjId = ObjectId.Null;

			// Fields are assigned directly rather than through the setters, which avoids
			// rebuilding Name and raising notifications during construction. Width and depth are
			// not read here: standard mode takes them from the table, while custom mode leaves
			// them at 0.
			Name = dataSetRow.Field<String>("trenchType");
			ObjectType = new TypeOfObject("trench");
			Number = "ТК-1";
			Parts = new ObservableCollection<Part>();
			Length_dwg = 0;
			Length_redef = 0;
			UseRedefLength = false;

			Parts_1m = new ObservableCollection<Part>();

			sandLlayer = SANDLAYER_DEFAULT;
			tiltAngle = dataSetRow.Field<int>("tiltAngle");

			if (IXDELOR.DAL.myDataSet.Tables["types_of_trenches"].Rows.Contains(Name))
			{
				// isStandard is still false at this point, so the SelectedStandardTrench setter
				// returns early and does not overwrite Name. The flag is set only afterwards.
				// First throws if no standard types exist.
				this.SelectedStandardTrench = AvaliableStandardTrenches.Where(n => n == Name).First();
				isStandard = true;
			}
			else
			{
				this.SelectedStandardTrench = AvaliableStandardTrenches.First();
				isStandard = false;
			}

			// Rows in "trenches_elements" whose id_trench matches this row become per-metre parts,
			// and null comments become empty strings.
			var parts_1m = IXDELOR.DAL.myDataSet.Tables["trenches_elements"].AsEnumerable().Where(n => n.Field<String>("id_trench") == dataSetRow.Field<string>("id"));
			foreach (var item in parts_1m)
			{
				Parts_1m.Add(new Part(
					item.Field<String>("id_element"),
					item.Field<double>("quantity"),
					true,
					item.Field<String>("comment") ?? String.Empty));
			}
		}

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="id">id объекта на чертеже</param>
		public Trench(ObjectId id)
		{

			// A missing XML description aborts construction with an exception.
			XElement DwgObjDescr = GetXMLfromCADEntity(id);
			if (DwgObjDescr == null)
				throw new System.Exception();

			// A root named "TrenchObject" is accepted and renamed, so ToXElement writes it back as
			// "Trench".
			if (DwgObjDescr.Name == "TrenchObject")
				DwgObjDescr.Name = "Trench";

			ObjId = id;
			Name = DwgObjDescr.Element("Name").Value;
			Number = DwgObjDescr.Element("Number").Value;
			var tempType = new TypeOfObject(DwgObjDescr.Element("ObjectType").Value);
			// An unknown type is reported in the command line. The instance is then taken from
			// AvaliableTypes by ID, and First throws if none matches.
			if (tempType.IsUnknownObjectType)
				Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(
					$"{Environment.NewLine}Объекту '{Name}' присвоен неизвестный тип. Заменено на '{tempType.ID} - {tempType.LocalizedName}'");

			ObjectType = DwgObject.AvaliableTypes.Where(n => n.ID == tempType.ID).First();
			//кэшировать длину полилинии, т.к. самое тормозное это получение длины
			Length_dwg = GetPolylineLength();
			// Numbers are parsed with en-US formatting, which matches how ToXElement writes them,
			// so the values are read correctly under any current culture.
			Length_redef = Convert.ToDouble(DwgObjDescr.Element("Length_redef").Value, CultureInfo.GetCultureInfo("en-US"));
			UseRedefLength = Convert.ToBoolean(DwgObjDescr.Element("UseRedefLength").Value);
			width = Convert.ToDouble(DwgObjDescr.Element("Width").Value, CultureInfo.GetCultureInfo("en-US"));
			depth = Convert.ToDouble(DwgObjDescr.Element("Depth").Value, CultureInfo.GetCultureInfo("en-US"));
			sandLlayer = Convert.ToDouble(DwgObjDescr.Element("SandLlayer").Value, CultureInfo.GetCultureInfo("en-US"));
			tiltAngle = Convert.ToInt32(DwgObjDescr.Element("TiltAngle").Value, CultureInfo.GetCultureInfo("en-US"));

			// This uses the same order as the database constructor: the selection is set while
			// isStandard is false, so the width, depth and Name just read are kept.
			if (IXDELOR.DAL.myDataSet.Tables["types_of_trenches"].Rows.Contains(Name))
			{
				this.SelectedStandardTrench = AvaliableStandardTrenches.Where(n => n == Name).First();
				isStandard = true;
			}
			else
			{
				this.SelectedStandardTrench = AvaliableStandardTrenches.First();
				isStandard = false;
			}



			var TempParts = new ObservableCollection<Part>();
			var TempParts_1m = new ObservableCollection<Part>();

			// Two stored layouts are accepted. With "Parts" and no "Materials", both "Parts" and
			// "Parts_1m" lists are read. With "Materials" and no "Parts", only per-metre parts are
			// read. Any other combination shows an error, and both collections stay empty.
			if (DwgObjDescr.Element("Parts") != null && DwgObjDescr.Element("Materials") == null)
			{
				var BackwardPartCollectionCompatibility = from xPart in DwgObjDescr.Element("Parts").Elements("Part")
														  select new Part
														  (
															xPart.Attribute("name").Value,
															Convert.ToDouble(xPart.Attribute("quantity").Value, CultureInfo.GetCultureInfo("en-US")),
															Convert.ToBoolean(xPart.Attribute("sendInSpecification").Value),
															xPart.Attribute("comment").Value
														  );
				foreach (var part in BackwardPartCollectionCompatibility)
				{
					// Entries with the same ID_element are merged by adding quantities to the
					// first one, so quantities 2 and 3 give a single part with 5.
					if (TempParts.Select(n => n).Where(n => n.ID_element == part.ID_element).Any())
					{
						TempParts.Where(n => n.ID_element == part.ID_element).First().Quantity += part.Quantity;
					}
					else
					{
						TempParts.Add(part);
					}
				}

				var BackwardPartCollectionCompatibility_1m = from xPart in DwgObjDescr.Element("Parts_1m").Elements("Part")
															 select new Part
														  (
															xPart.Attribute("name").Value,
															Convert.ToDouble(xPart.Attribute("quantity").Value, CultureInfo.GetCultureInfo("en-US")),
															Convert.ToBoolean(xPart.Attribute("sendInSpecification").Value),
															xPart.Attribute("comment").Value
														  );
				foreach (var part in BackwardPartCollectionCompatibility_1m)
				{
					if (TempParts_1m.Select(n => n).Where(n => n.ID_element == part.ID_element).Any())
					{
						TempParts_1m.Where(n => n.ID_element == part.ID_element).First().Quantity += part.Quantity;
					}
					else
					{
						TempParts_1m.Add(part);
					}
				}

			}
			else if (DwgObjDescr.Element("Parts") == null && DwgObjDescr.Element("Materials") != null)
			{
				// Every nested "Materials" node below the root "Materials" element becomes a
				// per-metre part. Descendants does not include the root element itself.
				var CollectionFromMaterialsTree = from xPart in DwgObjDescr.Element("Materials").Descendants("Materials")
												  select new Part
												  (
													xPart.Element("item_name").Value,
													Convert.ToDouble(xPart.Element("item_count").Value, CultureInfo.GetCultureInfo("en-US")),
													Convert.ToBoolean(xPart.Element("sendInSpecification").Value),
													xPart.Element("comment").Value
												  );

				foreach (var part in CollectionFromMaterialsTree)
				{
					if (TempParts_1m.Select(n => n).Where(n => n.ID_element == part.ID_element).Any())
					{
						TempParts_1m.Where(n => n.ID_element == part.ID_element).First().Quantity += part.Quantity;
					}
					else
					{
						TempParts_1m.Add(part);
					}
				}
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("Не удалось распознать формат Траншеи", "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			Parts = new ObservableCollection<Part>();
			// OrderBy is a stable sort, so the second OrderBy decides the final order. Parts end
			// up ordered by TargetHeaderOrder, and by ID_element within each header.
			foreach (var part in TempParts.OrderBy(n => n.ID_element).OrderBy(n => n.TargetHeaderOrder))
			{
				Parts.Add(part);
			}
			Parts_1m = new ObservableCollection<Part>();
			foreach (var part in TempParts_1m.OrderBy(n => n.ID_element).OrderBy(n => n.TargetHeaderOrder))
			{
				Parts_1m.Add(part);
			}


			// These views group the parts by TargetHeaderName for display. The database-row
			// constructor does not create them.
			GroupedParts = new CollectionViewSource();
			GroupedParts.Source = Parts;
			GroupedParts.GroupDescriptions.Add(new PropertyGroupDescription("TargetHeaderName"));

			GroupedParts_1m = new CollectionViewSource();
			GroupedParts_1m.Source = Parts_1m;
			GroupedParts_1m.GroupDescriptions.Add(new PropertyGroupDescription("TargetHeaderName"));

			// Only parts present now are subscribed; parts added to the collections later are not
			// subscribed here.
			foreach (var item in Parts)
				item.PropertyChanged += item_PropertyChanged;
			foreach (var item in Parts_1m)
				item.PropertyChanged += item_PropertyChanged;
		}

		private RelayCommand showSlopesInfo;
		public RelayCommand ShowSlopesInfo
		{
			get
			{
				// The command is created on first access and then reused. Each run opens a modal
				// window with slopes.html from the resources folder and disposes the window once
				// it closes.
				return showSlopesInfo ??
					(showSlopesInfo = new RelayCommand(obj =>
					{
						var webBrowser = new System.Windows.Forms.WebBrowser() { Dock = DockStyle.Fill };
						var form = new Form();
						form.Text = "Крутизна откосов";
						form.StartPosition = FormStartPosition.CenterScreen;
						form.MinimizeBox = false;
						form.ShowInTaskbar = false;

						form.Controls.Add(webBrowser);
						// A new browser is created on every run, so this handler is attached once
						// per browser instance.
						webBrowser.DocumentCompleted += webBrowser1_DocumentCompleted;
						webBrowser.Navigate(System.IO.Path.Combine(IXDELOR.DAL.resourcesFolder, "slopes.html"));
						form.ShowDialog();
						form.Dispose();
					}));
			}
		}

		//Subscribing to this event MUST BE once
		private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
			var browser = (WebBrowser)sender;
			var frm = browser.FindForm();
			// Fits the window to the rendered page, with 40 pixels of margin on each axis.
			frm.ClientSize = new System.Drawing.Size(
				browser.Document.Body.ScrollRectangle.Width + 40,
				browser.Document.Body.ScrollRectangle.Height + 40);
		}

		/// <summary>
		/// Сформировать XElement объекта для дальнейшей сериализации в XML
		/// </summary>
		/// <returns></returns>
		public override XElement ToXElement()
		{
			// Width and Depth are written through their getters, so a standard trench stores its
			// table values. When the object is loaded again, standard mode is decided by looking
			// up Name rather than by reading IsStandard.
			XElement DwgObjDescr = new XElement("Trench");
			DwgObjDescr.Add(new XElement("Name", Name));
			DwgObjDescr.Add(new XElement("ObjectType", ObjectType.ID));
			DwgObjDescr.Add(new XElement("Number", Number));
			DwgObjDescr.Add(new XElement("Length_redef", Length_redef.ToString(new CultureInfo("en-US"))));
			DwgObjDescr.Add(new XElement("UseRedefLength", UseRedefLength));
			DwgObjDescr.Add(new XElement("Width", Width.ToString(new CultureInfo("en-US"))));
			DwgObjDescr.Add(new XElement("Depth", Depth.ToString(new CultureInfo("en-US"))));
			DwgObjDescr.Add(new XElement("SandLlayer", SandLlayer.ToString(new CultureInfo("en-US"))));
			DwgObjDescr.Add(new XElement("TiltAngle", TiltAngle.ToString(new CultureInfo("en-US"))));
			DwgObjDescr.Add(new XElement("IsStandard", IsStandard));

			// Parts are always written as "Parts" and "Parts_1m", never as "Materials", so saved
			// objects are read back through the first branch of the drawing constructor.
			var xParts = new XElement("Parts");
			DwgObjDescr.Add(xParts);

			foreach (var part in this.Parts)
			{
				xParts.Add(new XElement("Part",
					new XAttribute("name", part.ID_element),
					new XAttribute("quantity", part.Quantity.ToString(new CultureInfo("en-US"))),
					new XAttribute("sendInSpecification", part.UseInTheBOM.ToString(new CultureInfo("en-US"))),
					new XAttribute("comment", part.Comment)));
			}
			var xParts_1m = new XElement("Parts_1m");
			DwgObjDescr.Add(xParts_1m);
			foreach (var part in this.Parts_1m)
			{
				xParts_1m.Add(new XElement("Part",
					new XAttribute("name", part.ID_element),
					new XAttribute("quantity", part.Quantity.ToString(new CultureInfo("en-US"))),
					new XAttribute("sendInSpecification", part.UseInTheBOM.ToString(new CultureInfo("en-US"))),
					new XAttribute("comment", part.Comment)));
			}



			return DwgObjDescr;
		}

		/// <summary>
		/// Запись информации об объекте в чертеж
		/// </summary>
		public override void SaveToDWG()
		{
			// Failures are shown in an alert and in the command line with the stack trace, and are
			// not rethrown to the caller.
			try
			{
				SaveXMLtoCADEntity(ToXElement(), ObjId);
			}
			catch (Exception ex)
			{
				Autodesk.AutoCAD.ApplicationServices.Application.ShowAlertDialog(ex.Message);
				var newLine = Environment.NewLine;
				Autodesk.AutoCAD.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(
					newLine + "SmartLine Exception:" +
					newLine + ex.Message +
					newLine + "SmartLine Exception StackTrace:" +
					newLine + ex.StackTrace
				);
			}
		}

		/// <summary>
		/// Returns the area of a trapezium with bottom a and height h whose sides lean outward by
		/// angle degrees from the vertical, widening the top by h·tan(angle) on each side. At 0°
		/// this is the rectangle a·h; for example, a = 0.6 and h = 1 give 0.6.
		/// </summary>
		private double GetAreaOfaTrapezium(double a, double h, double angle)
		{
			double radAngle = angle * (Math.PI / 180);
			return h * (a + h * Math.Tan(radAngle));
		}

		/// <summary>
		/// Прочитать все типовые типы траншей из базы типов объектов
		/// </summary>
		/// <returns></returns>
		private static ObservableCollection<string> GetTypesOfTrenches()
		{
			var typesCollection = new ObservableCollection<String>();
			// Type ids are sorted with NaturalComparator before they are added.
			var typesOfTrenches = IXDELOR.DAL.myDataSet.Tables["types_of_trenches"].AsEnumerable().OrderBy(n => n.Field<string>("id"), new NaturalComparator());
			foreach (var tr in typesOfTrenches)
			{
				typesCollection.Add(tr.Field<string>("id"));
			}
			return typesCollection;
		}




		/// <summary>
		/// The first line is sand for the whole length, AmountOfSand_1m × Length. Parts are then
		/// added once each, and per-metre parts are multiplied by Length; for example, 2 per metre
		/// over 50 gives 100. Parts excluded from the bill or with zero quantity are skipped.
		/// Copies are added, so merging by ID_element never changes the trench's own parts. A part
		/// whose ID is "Песок" is added to the sand line.
		/// </summary>
		public override ObservableCollection<Part> GetBillOfMaterials()
		{

			ObservableCollection<Part> BillOfM = new ObservableCollection<Part>();

			// ЗАСЫПАТЬ ПЕСКОМ

			BillOfM.Add(new Part("Песок", AmountOfSand_1m * Length, true, String.Empty));

			// СВОИ ПАРТЫ (целиком)

			foreach (var part in Parts)
			{
				if (!part.UseInTheBOM || part.Quantity == 0) continue;
				Part p = new Part(part.ID_element, part.Quantity, part.UseInTheBOM, part.Comment);
				if (BillOfM.Where(n => n.ID_element == p.ID_element).Any())
					BillOfM.Where(n => n.ID_element == p.ID_element).First().Quantity += p.Quantity;
				else
					BillOfM.Add(p);
			}

			// СВОИ ПАРТЫ НА ВСЮ ДЛИНУ
			foreach (var part in Parts_1m)
			{
				if (!part.UseInTheBOM || part.Quantity == 0) continue;

				Part p = new Part(part.ID_element, part.Quantity * Length, part.UseInTheBOM, part.Comment);
				if (BillOfM.Where(n => n.ID_element == part.ID_element).Any())
					BillOfM.Where(n => n.ID_element == part.ID_element).First().Quantity += p.Quantity;
				else
					BillOfM.Add(p);
			}

			return BillOfM;
		}

		/// <summary>
		/// Built the same way as GetBillOfMaterials, but without the sand line.
		/// </summary>
		public ObservableCollection<Part> GetAllPartsForWorkScopeTable()
		{
			ObservableCollection<Part> all = new ObservableCollection<Part>();

			// СВОИ ПАРТЫ (целиком)
			foreach (var part in Parts)
			{
				if (!part.UseInTheBOM || part.Quantity == 0) continue;
				Part p = new Part(part.ID_element, part.Quantity, part.UseInTheBOM, part.Comment);
				if (all.Where(n => n.ID_element == p.ID_element).Any())
					all.Where(n => n.ID_element == p.ID_element).First().Quantity += p.Quantity;
				else
					all.Add(p);
			}

			// СВОИ ПАРТЫ НА ВСЮ ДЛИНУ
			foreach (var part in Parts_1m)
			{
				if (!part.UseInTheBOM || part.Quantity == 0) continue;

				Part p = new Part(part.ID_element, part.Quantity * Length, part.UseInTheBOM, part.Comment);
				if (all.Where(n => n.ID_element == part.ID_element).Any())
					all.Where(n => n.ID_element == part.ID_element).First().Quantity += p.Quantity;
				else
					all.Add(p);
			}

			return all;
		}

	}
}
