namespace IXDELOR.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Res_Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Res_Strings() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IXDELOR.Properties.Res_Strings", typeof(Res_Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Добавить.
        /// </summary>
        public static string @add {
            get {
                return ResourceManager.GetString("add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Поменять местами.
        /// </summary>
        public static string btn_ChangeBlock_text {
            get {
                return ResourceManager.GetString("btn_ChangeBlock_text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Найти выделенный блок в палитре.
        /// </summary>
        public static string btn_ChangeBlock_tooltip {
            get {
                return ResourceManager.GetString("btn_ChangeBlock_tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Заменить провод на чертеже на этот.
        /// </summary>
        public static string btn_changeWire_tooltip {
            get {
                return ResourceManager.GetString("btn_changeWire_tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вставить в чертёж.
        /// </summary>
        public static string btn_dwg_text {
            get {
                return ResourceManager.GetString("btn_dwg_text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Добавить блок чертежа вместе с информацией в BOM.
        /// </summary>
        public static string btn_dwg_tooltip {
            get {
                return ResourceManager.GetString("btn_dwg_tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to В Избранные.
        /// </summary>
        public static string btn_save_text {
            get {
                return ResourceManager.GetString("btn_save_text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сохранить выделенный блок как часть в Избранных для текущего проекта.
        /// </summary>
        public static string btn_save_tooltip {
            get {
                return ResourceManager.GetString("btn_save_tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Провода и кабели.
        /// </summary>
        public static string cablesWires {
            get {
                return ResourceManager.GetString("cablesWires", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Изменения сохранены.
        /// </summary>
        public static string changesSaved {
            get {
                return ResourceManager.GetString("changesSaved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Значение не может быть пустым.
        /// </summary>
        public static string columnDescriptionIsEmpty {
            get {
                return ResourceManager.GetString("columnDescriptionIsEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Опции.
        /// </summary>
        public static string comboCol_HeaderText {
            get {
                return ResourceManager.GetString("comboCol_HeaderText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Удалить.
        /// </summary>
        public static string delete {
            get {
                return ResourceManager.GetString("delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Информация с чертежа.
        /// </summary>
        public static string displayingParts {
            get {
                return ResourceManager.GetString("displayingParts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Не забывайте заполнить колонку &quot;Кол-во на 1 ед.&quot; при необходимости.
        /// </summary>
        public static string dontForgetAboutUnits {
            get {
                return ResourceManager.GetString("dontForgetAboutUnits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Разделить все пристыкованные полилинии.
        /// </summary>
        public static string ed_AllPolyline {
            get {
                return ResourceManager.GetString("ed_AllPolyline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to дуга.
        /// </summary>
        public static string ed_Arc {
            get {
                return ResourceManager.GetString("ed_Arc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to дуга (назад).
        /// </summary>
        public static string ed_ArcUndo {
            get {
                return ResourceManager.GetString("ed_ArcUndo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to При вставке блока чертежа возникла ошибка. Рекомендуем скопировать блок из палитры и вставить как блок в ваш чертеж (без определения точки вставки).
        ///
        ///Так же вы можете отправить файл &quot;ixdelorDebug.log&quot; находящийся в папке &quot;..\AppData\Roaming\SYTAREX IXDELOR\&quot;
        ///и этот чертеж разработчикам для исправления ошибки..
        /// </summary>
        public static string ed_blockNotFound {
            get {
                return ResourceManager.GetString("ed_blockNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Проверка обновлений перед вставкой инструментарием..
        /// </summary>
        public static string ed_checkUpdates {
            get {
                return ResourceManager.GetString("ed_checkUpdates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Укажите точку пересечения.
        /// </summary>
        public static string ed_ChooseCrossingPoint {
            get {
                return ResourceManager.GetString("ed_ChooseCrossingPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сначала укажите конечную точку:.
        /// </summary>
        public static string ed_ChooseEndPoint {
            get {
                return ResourceManager.GetString("ed_ChooseEndPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выберите точку вставки блока.
        /// </summary>
        public static string ed_ChooseInsertPoint {
            get {
                return ResourceManager.GetString("ed_ChooseInsertPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выберите объекты для редактирования.
        /// </summary>
        public static string ed_ChooseObjectsForEditing {
            get {
                return ResourceManager.GetString("ed_ChooseObjectsForEditing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Укажите точку 1.
        /// </summary>
        public static string ed_ChoosePoint1 {
            get {
                return ResourceManager.GetString("ed_ChoosePoint1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Укажите точку 2.
        /// </summary>
        public static string ed_ChoosePoint2 {
            get {
                return ResourceManager.GetString("ed_ChoosePoint2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Укажите начальную точку или [Стрелка/длина Троса/Линейный/дуга/дуга (назад)]:.
        /// </summary>
        public static string ed_ChooseStartPointOr {
            get {
                return ResourceManager.GetString("ed_ChooseStartPointOr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;НЕ УДАЛЯТЬ&gt; Попытатка копирования объектов инструментом, атомитически ....
        /// </summary>
        public static string ed_copying {
            get {
                return ResourceManager.GetString("ed_copying", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Инструментарий: Данные поделены по индексу опоры =1..
        /// </summary>
        public static string ed_CopyOK {
            get {
                return ResourceManager.GetString("ed_CopyOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Инструментарий: Идёт загрузка обновлений.
        /// </summary>
        public static string ed_downloading {
            get {
                return ResourceManager.GetString("ed_downloading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Идёт загрузка из старого файла базы данных.
        /// </summary>
        public static string ed_downloadingFromOldFile {
            get {
                return ResourceManager.GetString("ed_downloadingFromOldFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Данные успешно загружены.
        /// </summary>
        public static string ed_downloadOK {
            get {
                return ResourceManager.GetString("ed_downloadOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка.
        /// </summary>
        public static string ed_Error {
            get {
                return ResourceManager.GetString("ed_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Возникла ошибка при загрузке обновлений..
        /// </summary>
        public static string ed_ErrorOccurred {
            get {
                return ResourceManager.GetString("ed_ErrorOccurred", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Неверный выбор типа объекта.
        /// </summary>
        public static string ed_InvalidObjectType {
            get {
                return ResourceManager.GetString("ed_InvalidObjectType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Всё.
        /// </summary>
        public static string ed_key_All {
            get {
                return ResourceManager.GetString("ed_key_All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Другое.
        /// </summary>
        public static string ed_key_Other {
            get {
                return ResourceManager.GetString("ed_key_Other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Только опоры.
        /// </summary>
        public static string ed_key_PolesOnly {
            get {
                return ResourceManager.GetString("ed_key_PolesOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Все&lt;ВВОД&gt;.
        /// </summary>
        public static string ed_key_Select {
            get {
                return ResourceManager.GetString("ed_key_Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to прямая линия.
        /// </summary>
        public static string ed_Linear {
            get {
                return ResourceManager.GetString("ed_Linear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to прямая линия (назад).
        /// </summary>
        public static string ed_LinearUndo {
            get {
                return ResourceManager.GetString("ed_LinearUndo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Укажите следующую точку или [Дуга/Отменить]:.
        /// </summary>
        public static string ed_NextPoint {
            get {
                return ResourceManager.GetString("ed_NextPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Данные отсутствуют в чертеже.
        /// </summary>
        public static string ed_NoDataForMleader {
            get {
                return ResourceManager.GetString("ed_NoDataForMleader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Не выбраны объекты чертежа.
        /// </summary>
        public static string ed_NoObjectsSelected {
            get {
                return ResourceManager.GetString("ed_NoObjectsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Не найдены расширенные данные  объекта чертежа.
        /// </summary>
        public static string ed_noXData {
            get {
                return ResourceManager.GetString("ed_noXData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Укажите конечную точку дуги:.
        /// </summary>
        public static string ed_plineEndPointOfArc {
            get {
                return ResourceManager.GetString("ed_plineEndPointOfArc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Укажите конечную точку дуги или [угол/Центр/радиус]:.
        /// </summary>
        public static string ed_plineStartPoint {
            get {
                return ResourceManager.GetString("ed_plineStartPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Идёт восстановление из резервных копий..
        /// </summary>
        public static string ed_restoringFromBackup {
            get {
                return ResourceManager.GetString("ed_restoringFromBackup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выберите полилинию, которую нужно обновить..
        /// </summary>
        public static string ed_SelectFlatPolyline {
            get {
                return ResourceManager.GetString("ed_SelectFlatPolyline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Укажите объект чертежа.
        /// </summary>
        public static string ed_SelectObject {
            get {
                return ResourceManager.GetString("ed_SelectObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выберите шаблон.
        /// </summary>
        public static string ed_selectTemplate {
            get {
                return ResourceManager.GetString("ed_selectTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выберите тип объектов.
        /// </summary>
        public static string ed_selectTypes {
            get {
                return ResourceManager.GetString("ed_selectTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Удалите эти объекты.
        /// </summary>
        public static string ed_SomethingIsLocked {
            get {
                return ResourceManager.GetString("ed_SomethingIsLocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Укажите начальную точку или [тросА/Линия/назад]:.
        /// </summary>
        public static string ed_SpecifyFirstPointOr {
            get {
                return ResourceManager.GetString("ed_SpecifyFirstPointOr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Укажите точку посадки.
        /// </summary>
        public static string ed_SpecifyLandingLocation {
            get {
                return ResourceManager.GetString("ed_SpecifyLandingLocation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выбранный объект не распознан..
        /// </summary>
        public static string ed_UnknownObjectType {
            get {
                return ResourceManager.GetString("ed_UnknownObjectType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка обновления.
        /// </summary>
        public static string ed_updateFailed {
            get {
                return ResourceManager.GetString("ed_updateFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to На сервере нет обновлений..
        /// </summary>
        public static string ed_UpdatesNotFound {
            get {
                return ResourceManager.GetString("ed_UpdatesNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Пользователь отменил ввод.
        /// </summary>
        public static string ed_userCancel {
            get {
                return ResourceManager.GetString("ed_userCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to При вставке блока чертежа возникла ошибка. Рекомендуем скопировать блок из палитры и вставить как блок в ваш чертеж (без определения точки вставки).
        ///
        ///Так же вы можете отправить файл &quot;ixdelorDebug.log&quot; находящийся в папке &quot;..\AppData\Roaming\SYTAREX IXDELOR\&quot;
        ///и этот чертеж разработчикам для исправления ошибки..
        /// </summary>
        public static string err_blockNotFound {
            get {
                return ResourceManager.GetString("err_blockNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Файл блоков чертежа не найден. НЕ УДАЛЯЙТЕ ЭТОТ ФАЙЛ (...\AppData\Roaming\SYTAREX IXDELOR\userBlocks.dwg)..
        /// </summary>
        public static string err_blocksFileNotFound {
            get {
                return ResourceManager.GetString("err_blocksFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Техническое описание опоры кабельной линии электропередачи не проводилось.
        /// </summary>
        public static string err_BOMnotFound {
            get {
                return ResourceManager.GetString("err_BOMnotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Возникла ошибка {0}.
        /// </summary>
        public static string err_ErrorMessage {
            get {
                return ResourceManager.GetString("err_ErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обнаружен незнакомый объект .
        /// </summary>
        public static string err_UnknownDwgobject {
            get {
                return ResourceManager.GetString("err_UnknownDwgobject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Файл базы проектов не найден. Не удаляйте этот файл (...\AppData\Roaming\SYTAREX IXDELOR\userdb.s3db)..
        /// </summary>
        public static string err_userdbFileNotFound {
            get {
                return ResourceManager.GetString("err_userdbFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Таблицу в MS Excel.
        /// </summary>
        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to IXDELOR.
        /// </summary>
        public static string extentionDataName {
            get {
                return ResourceManager.GetString("extentionDataName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Избранное.
        /// </summary>
        public static string Favorites {
            get {
                return ResourceManager.GetString("Favorites", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Дублирование элемента перечня..
        /// </summary>
        public static string favoritesDuplication {
            get {
                return ResourceManager.GetString("favoritesDuplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Файл занят другим процессом. Попробуйте закрыть все программы с таблицей, или перезагрузить компьютер..
        /// </summary>
        public static string fileAccessDenied {
            get {
                return ResourceManager.GetString("fileAccessDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Добавить объект в перечень..
        /// </summary>
        public static string grEd_add_tooltip {
            get {
                return ResourceManager.GetString("grEd_add_tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Отображаемые типы объектов.
        /// </summary>
        public static string grEd_displayedObjectTypes {
            get {
                return ResourceManager.GetString("grEd_displayedObjectTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обновить данные в перечне элементов.
        /// </summary>
        public static string grEd_exportToDWG {
            get {
                return ResourceManager.GetString("grEd_exportToDWG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обновить чертеж - внести информацию текущего проекта в перечень элементов.
        /// </summary>
        public static string grEd_exportToDWG_tooltip {
            get {
                return ResourceManager.GetString("grEd_exportToDWG_tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сохранить в избранное текущую группу. Не забудьте задать название для группы..
        /// </summary>
        public static string grEd_save_tooltip {
            get {
                return ResourceManager.GetString("grEd_save_tooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Инструментарий: Редактирование данных текущего чертежа.
        /// </summary>
        public static string grEd_Title {
            get {
                return ResourceManager.GetString("grEd_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Фильтр.
        /// </summary>
        public static string groupBox1_Text {
            get {
                return ResourceManager.GetString("groupBox1_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Отображаель чертежа.
        /// </summary>
        public static string groupBox3_Text {
            get {
                return ResourceManager.GetString("groupBox3_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Путь к файлу блоков чертежа указан неверно.
        ///
        ///Пожалуйста, создайте новую или
        ///выберите действительный файл в созданном в postNET файле,
        ///последнем файле блоков, или
        ///в файле, выбранном в настройках.
        /// </summary>
        public static string incorrectPathToBlocks {
            get {
                return ResourceManager.GetString("incorrectPathToBlocks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Путь к файлу выбранной базы проектов указан неверно.
        ///
        ///Пожалуйста, создайте новую или
        ///выберите действительный файл в созданном в postNET файле,
        ///в последнем файле проектов, или
        ///в файле, выбранном в настройках.
        /// </summary>
        public static string incorrectPathToUserDB {
            get {
                return ResourceManager.GetString("incorrectPathToUserDB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Информация.
        /// </summary>
        public static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вес опоры в @UNITOUT(#,[0,1]=y,2f)@ тоннах.
        /// </summary>
        public static string label10_Text {
            get {
                return ResourceManager.GetString("label10_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to КАБИНАТ.
        /// </summary>
        public static string label11_Text {
            get {
                return ResourceManager.GetString("label11_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the localized organization name.
        /// </summary>
        public static string label12_Text {
            get {
                return ResourceManager.GetString("label12_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ветровой район: II В.
        /// </summary>
        public static string label13_Text {
            get {
                return ResourceManager.GetString("label13_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the localized organization name.
        /// </summary>
        public static string label18_Text {
            get {
                return ResourceManager.GetString("label18_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to КАБИНАТ.
        /// </summary>
        public static string label23_Text {
            get {
                return ResourceManager.GetString("label23_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the localized signatory name.
        /// </summary>
        public static string label25_Text {
            get {
                return ResourceManager.GetString("label25_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the localized signatory name.
        /// </summary>
        public static string label27_Text {
            get {
                return ResourceManager.GetString("label27_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to КАБЕЛЬ НЕ ПРОХОДИТ В МОНТАЖНУЮ ОБОЙМУ! Необходимо использовать значение &quot;l radius&quot;!.
        /// </summary>
        public static string label29_Text {
            get {
                return ResourceManager.GetString("label29_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Стадия проектирования L.
        /// </summary>
        public static string label30_Text {
            get {
                return ResourceManager.GetString("label30_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Лист 1.
        /// </summary>
        public static string label31_Text {
            get {
                return ResourceManager.GetString("label31_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Листов 1.
        /// </summary>
        public static string label32_Text {
            get {
                return ResourceManager.GetString("label32_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Щелкните здесь, чтобы сложить остальные опоры..
        /// </summary>
        public static string label5_Text {
            get {
                return ResourceManager.GetString("label5_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Составить техническое описание опоры.
        /// </summary>
        public static string lbl_BOM {
            get {
                return ResourceManager.GetString("lbl_BOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Материалы на 1 метр..
        /// </summary>
        public static string lbl_Materials_1m {
            get {
                return ResourceManager.GetString("lbl_Materials_1m", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Дополнительные элементы.
        /// </summary>
        public static string lbl1_AdditionalMaterials {
            get {
                return ResourceManager.GetString("lbl1_AdditionalMaterials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Дополнительные элементы.
        /// </summary>
        public static string lbl2_AdditionalMaterials {
            get {
                return ResourceManager.GetString("lbl2_AdditionalMaterials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Редактировать данные.
        /// </summary>
        public static string linkLabel1_Text {
            get {
                return ResourceManager.GetString("linkLabel1_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Разделить.
        /// </summary>
        public static string loc_ {
            get {
                return ResourceManager.GetString("loc_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Фактическая.
        /// </summary>
        public static string loc_byFact {
            get {
                return ResourceManager.GetString("loc_byFact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Проектная.
        /// </summary>
        public static string loc_byProject {
            get {
                return ResourceManager.GetString("loc_byProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Кабель.
        /// </summary>
        public static string loc_cabel {
            get {
                return ResourceManager.GetString("loc_cabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Конец.
        /// </summary>
        public static string loc_end {
            get {
                return ResourceManager.GetString("loc_end", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Длина.
        /// </summary>
        public static string loc_length {
            get {
                return ResourceManager.GetString("loc_length", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выноска.
        /// </summary>
        public static string loc_mark {
            get {
                return ResourceManager.GetString("loc_mark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Кол-во.
        /// </summary>
        public static string loc_qty {
            get {
                return ResourceManager.GetString("loc_qty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Шина.
        /// </summary>
        public static string loc_root {
            get {
                return ResourceManager.GetString("loc_root", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Начало.
        /// </summary>
        public static string loc_start {
            get {
                return ResourceManager.GetString("loc_start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to userdb.s3db.
        /// </summary>
        public static string localDBname {
            get {
                return ResourceManager.GetString("localDBname", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Опоры.
        /// </summary>
        public static string lop {
            get {
                return ResourceManager.GetString("lop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Заводское обозначение.
        /// </summary>
        public static string lop_name {
            get {
                return ResourceManager.GetString("lop_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Кол-во опор.
        /// </summary>
        public static string lop_numbers {
            get {
                return ResourceManager.GetString("lop_numbers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Кол-во ед. техники.
        /// </summary>
        public static string lop_parts {
            get {
                return ResourceManager.GetString("lop_parts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип опоры.
        /// </summary>
        public static string lop_poleType {
            get {
                return ResourceManager.GetString("lop_poleType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сумма:.
        /// </summary>
        public static string lop_sum {
            get {
                return ResourceManager.GetString("lop_sum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to В таблице данных есть изменения. Хотите закрыть окно без сохранения изменений?.
        /// </summary>
        public static string mess_discardUnsavedChanges {
            get {
                return ResourceManager.GetString("mess_discardUnsavedChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Имеются ошибки ввода данных. Хотите сохранить данные без учета этих ошибок?.
        /// </summary>
        public static string mess_InvalidDataInput {
            get {
                return ResourceManager.GetString("mess_InvalidDataInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to В перечень нет элементов для добавления в BOM.
        /// </summary>
        public static string mess_noElementsForBOM {
            get {
                return ResourceManager.GetString("mess_noElementsForBOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Дублирование кода детали в списке Избранного.
        /// </summary>
        public static string mess_PartDduplicating {
            get {
                return ResourceManager.GetString("mess_PartDduplicating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Объединение кода детали в списке Избранного.
        /// </summary>
        public static string mess_PartDduplicatingMerge {
            get {
                return ResourceManager.GetString("mess_PartDduplicatingMerge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Перезапустите приложение для сохранения изменений..
        /// </summary>
        public static string mess_restartToSave {
            get {
                return ResourceManager.GetString("mess_restartToSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Данный объект не содержит XData с информацией о проекте.
        /// </summary>
        public static string mess_ThisObjectHasNoAddData {
            get {
                return ResourceManager.GetString("mess_ThisObjectHasNoAddData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Слишком много объектов выбрано для Экспорта.
        /// </summary>
        public static string mess_TooManyObjectsSelected {
            get {
                return ResourceManager.GetString("mess_TooManyObjectsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to В избранном обнаружены неведомые элементы..
        /// </summary>
        public static string mess_unknownElementFound {
            get {
                return ResourceManager.GetString("mess_unknownElementFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Неведомый тип объекта в БД..
        /// </summary>
        public static string mess_unknownElementType {
            get {
                return ResourceManager.GetString("mess_unknownElementType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Мои.
        /// </summary>
        public static string myParts {
            get {
                return ResourceManager.GetString("myParts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Имя.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Описание отсутствует..
        /// </summary>
        public static string noDescription {
            get {
                return ResourceManager.GetString("noDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Отправлять нечего.
        /// </summary>
        public static string nothingToSend {
            get {
                return ResourceManager.GetString("nothingToSend", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Номер.
        /// </summary>
        public static string Number {
            get {
                return ResourceManager.GetString("Number", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сборки ОВБ.
        /// </summary>
        public static string palette_assemblies {
            get {
                return ResourceManager.GetString("palette_assemblies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Кабели и провода.
        /// </summary>
        public static string palette_cables {
            get {
                return ResourceManager.GetString("palette_cables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Наименование.
        /// </summary>
        public static string palette_name {
            get {
                return ResourceManager.GetString("palette_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Параметры.
        /// </summary>
        public static string palette_properties {
            get {
                return ResourceManager.GetString("palette_properties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Задать название....
        /// </summary>
        public static string PleaseEnterAName {
            get {
                return ResourceManager.GetString("PleaseEnterAName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Программа закроется на этом моменте. Пожалуйста, сохраните выполненную работу. При возможности сообщите разработчикам возникшую ошибку..
        /// </summary>
        public static string ProgramWillBeStopped {
            get {
                return ResourceManager.GetString("ProgramWillBeStopped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Общие перечни.
        /// </summary>
        public static string publicListofParts {
            get {
                return ResourceManager.GetString("publicListofParts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Информация с чертежа.
        /// </summary>
        public static string radioBut_dwg_Text {
            get {
                return ResourceManager.GetString("radioBut_dwg_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вручную.
        /// </summary>
        public static string radioBut_redef_Text {
            get {
                return ResourceManager.GetString("radioBut_redef_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Общий вес в тоннах.
        /// </summary>
        public static string rb_standard_type_Text {
            get {
                return ResourceManager.GetString("rb_standard_type_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вес нетто и брутто.
        /// </summary>
        public static string rb_user_type_Text {
            get {
                return ResourceManager.GetString("rb_user_type_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Замена.
        /// </summary>
        public static string replace {
            get {
                return ResourceManager.GetString("replace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сохранение.
        /// </summary>
        public static string save {
            get {
                return ResourceManager.GetString("save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сохранение изменений.
        /// </summary>
        public static string Saving {
            get {
                return ResourceManager.GetString("Saving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Код.
        /// </summary>
        public static string sp_code {
            get {
                return ResourceManager.GetString("sp_code", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Производитель.
        /// </summary>
        public static string sp_manufacturer {
            get {
                return ResourceManager.GetString("sp_manufacturer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Наименование.
        /// </summary>
        public static string sp_name {
            get {
                return ResourceManager.GetString("sp_name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Наименование.
        /// </summary>
        public static string sp_name1 {
            get {
                return ResourceManager.GetString("sp_name1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Наим.укр.
        /// </summary>
        public static string sp_nameShort {
            get {
                return ResourceManager.GetString("sp_nameShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to На ед..
        /// </summary>
        public static string sp_nameShort1 {
            get {
                return ResourceManager.GetString("sp_nameShort1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Примеч.
        /// </summary>
        public static string sp_note {
            get {
                return ResourceManager.GetString("sp_note", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вкл.
        /// </summary>
        public static string sp_On {
            get {
                return ResourceManager.GetString("sp_On", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Поз..
        /// </summary>
        public static string sp_position {
            get {
                return ResourceManager.GetString("sp_position", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Кол-во.
        /// </summary>
        public static string sp_quantity {
            get {
                return ResourceManager.GetString("sp_quantity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Кол-во на ед..
        /// </summary>
        public static string sp_quantity2 {
            get {
                return ResourceManager.GetString("sp_quantity2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип.
        /// </summary>
        public static string sp_type {
            get {
                return ResourceManager.GetString("sp_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ед..
        /// </summary>
        public static string sp_unit {
            get {
                return ResourceManager.GetString("sp_unit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ед. на ед..
        /// </summary>
        public static string sp_unit2 {
            get {
                return ResourceManager.GetString("sp_unit2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вес.
        /// </summary>
        public static string sp_weight {
            get {
                return ResourceManager.GetString("sp_weight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Редакция.
        /// </summary>
        public static string sp_works {
            get {
                return ResourceManager.GetString("sp_works", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Успешно добавлено в Избранное из чертежа.
        /// </summary>
        public static string successfullyAddedToFavorites {
            get {
                return ResourceManager.GetString("successfullyAddedToFavorites", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обратная засыпка.
        /// </summary>
        public static string tr_backfilling_ground {
            get {
                return ResourceManager.GetString("tr_backfilling_ground", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Обратная засыпка.
        /// </summary>
        public static string tr_backfilling_sand {
            get {
                return ResourceManager.GetString("tr_backfilling_sand", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Строительные работы.
        /// </summary>
        public static string tr_constr_works {
            get {
                return ResourceManager.GetString("tr_constr_works", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Разработка грунта.
        /// </summary>
        public static string tr_digging {
            get {
                return ResourceManager.GetString("tr_digging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Материалы.
        /// </summary>
        public static string tr_materials {
            get {
                return ResourceManager.GetString("tr_materials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to №участка.
        /// </summary>
        public static string tr_segment_num {
            get {
                return ResourceManager.GetString("tr_segment_num", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Итого по типам.
        /// </summary>
        public static string tr_sum_by_type {
            get {
                return ResourceManager.GetString("tr_sum_by_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип.
        /// </summary>
        public static string tr_type {
            get {
                return ResourceManager.GetString("tr_type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Трассы.
        /// </summary>
        public static string trenches {
            get {
                return ResourceManager.GetString("trenches", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип.
        /// </summary>
        public static string Type {
            get {
                return ResourceManager.GetString("Type", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Кубометр.
        /// </summary>
        public static string units_cubic_meter {
            get {
                return ResourceManager.GetString("units_cubic_meter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Погонных метров.
        /// </summary>
        public static string units_meter {
            get {
                return ResourceManager.GetString("units_meter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Миллиметр.
        /// </summary>
        public static string units_millimeter {
            get {
                return ResourceManager.GetString("units_millimeter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Единица (шт.).
        /// </summary>
        public static string units_pcs {
            get {
                return ResourceManager.GetString("units_pcs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Номер лоп..
        /// </summary>
        public static string upsp_poleNumber {
            get {
                return ResourceManager.GetString("upsp_poleNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Итого по лоп.
        /// </summary>
        public static string upsp_sum {
            get {
                return ResourceManager.GetString("upsp_sum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Предупреждение.
        /// </summary>
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
    }
}
