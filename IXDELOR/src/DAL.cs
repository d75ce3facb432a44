/*
 * Keeps the program's shared catalogue in one static DataSet, loaded by LoadData either from the
 * XML entry of a password-protected ZIP in the Resources folder or table by table from a MySQL
 * server. In server mode the adapters are kept for later writes by SaveChanges and
 * RemoveDwgobject, and the loaded data is written back into the local ZIP. UpdateIsRequired,
 * DownloadFileFromWeb and restoreBackup keep that ZIP in step with a published copy by comparing
 * its Last-Modified time with the file's write time and by swapping temp, current and backup
 * files. The remaining helpers pick localized column values from the culture in preferences, and
 * Post sends form data to a web endpoint.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.IO;
using System.Data.OleDb;
using System.Net;
using Autodesk.AutoCAD.Geometry;
using Autodesk.AutoCAD;
using Autodesk.AutoCAD.Colors;
using Autodesk.AutoCAD.ApplicationServices;
using System.Security.Policy;
using System.Reflection;
using ICSharpCode.SharpZipLib.Zip;
using ICSharpCode.SharpZipLib.Core;
using MySql.Data.MySqlClient;

namespace IXDELOR
{
    static class DAL
    {
        //paths
        private static string assemblyPath = Path.GetDirectoryName(typeof(DAL).Assembly.Location);
        /// <summary>
        /// The Resources folder sits two levels above the assembly's folder: for an assembly in
        /// root\app\bin it resolves to root\Resources.
        /// </summary>
        public static string resourcesFolder = Path.Combine(Directory.GetParent(Directory.GetParent(assemblyPath).ToString()).ToString(), "Resources");

        public static bool localMode = true;

        public enum DatabaseServerType { MySQL, XML }

        //TableAdapters        
        static MySqlDataAdapter TA_standard_projects;
        static MySqlDataAdapter TA_dwgobjects;
        static MySqlDataAdapter TA_dwgobjects_elements;
        static MySqlDataAdapter TA_dwgobjects_links;
        static MySqlDataAdapter TA_elements;
        static MySqlDataAdapter TA_specification_headings;
        static MySqlDataAdapter TA_types_of_dwgobjects;
        static MySqlDataAdapter TA_groups_of_elements;
        static MySqlDataAdapter TA_blocks;
        static MySqlDataAdapter TA_conductors;
        static MySqlDataAdapter TA_units;
        static MySqlDataAdapter TA_suppliers;
        static MySqlDataAdapter TA_types_of_trenches;
        static MySqlDataAdapter TA_trenches;
        static MySqlDataAdapter TA_trenches_elements;
        static MySqlDataAdapter TA_locations;
        static MySqlDataAdapter TA_intermediate_poles;

        //CommandBuilders
        static MySqlCommandBuilder CB_dwgobjects;
        static MySqlCommandBuilder CB_dwgobjects_elements;
        static MySqlCommandBuilder CB_standard_projects;
        static MySqlCommandBuilder CB_elements;  

        //Datatables
        public static DataSet myDataSet;

        public static Userdatabase userDB;


        /// <summary>
        /// Static fields initialize in text order, and the server address below reads preferences,
        /// so this line must stay above it.
        /// </summary>
        public static Preferences preferences = Preferences.Open();
        
 
        //атрибуты физического файла XML который является источником данных на сервере на момент обновления
        static string dbFileWebAdress = Path.Combine("http://downloads.example/images/download/", preferences.ServerFileName);
        static string dbFileLocal = Path.Combine(resourcesFolder,"database.zip");
        /// <summary>
        /// Downloads land in the temp file first; the backup file receives the previous local copy
        /// when the temp file replaces it.
        /// </summary>
        static string dbFileLocal_temp = Path.Combine(resourcesFolder, "database.zip.temp");
        static string dbFileLocal_backup = Path.Combine(resourcesFolder,"database.zip.backup");
        static string pass = "<zip-password>";
        static string fileNameInZIP = "database.xml";
        /// <summary>
        /// Set as a side effect of ExtractZipFile from the archive entry's date, formatted as a
        /// short date string.
        /// </summary>
        public static string Date_of_xmlDataSource;
        
       
        public static void LoadData(DatabaseServerType dbType)
        {
            myDataSet = new ixdelorDataSet();
            // Constraint checks are off so loading does not fail on foreign key or unique checks
            // while tables are read or filled one at a time.
            myDataSet.EnforceConstraints = false;

            
            
            if (dbType == DatabaseServerType.XML)
            {
                using (MemoryStream ms = DAL.ExtractZipFile(dbFileLocal))
                {
                    // ExtractZipFile returns the stream positioned at its end after the copy, so
                    // it is rewound before ReadXml.
                    ms.Position = 0;
                    myDataSet.ReadXml(ms);                    
                }
            }
            else
            {
                // Each adapter fills one table with all its rows and is kept for later writes.
                TA_standard_projects = FillFromServer("standard_projects");
                TA_dwgobjects = FillFromServer("dwgobjects");
                TA_dwgobjects_elements = FillFromServer("dwgobjects_elements");
                TA_dwgobjects_links = FillFromServer("dwgobjects_links");
                TA_elements = FillFromServer("elements");
                TA_specification_headings = FillFromServer("specification_headings");
                TA_types_of_dwgobjects = FillFromServer("types_of_dwgobjects");
                TA_groups_of_elements = FillFromServer("groups_of_elements");
                TA_blocks = FillFromServer("blocks");
                TA_conductors = FillFromServer("conductors");
                TA_units = FillFromServer("units");
                TA_suppliers = FillFromServer("suppliers");
                TA_types_of_trenches = FillFromServer("types_of_trenches");
                TA_trenches = FillFromServer("trenches");
                TA_trenches_elements = FillFromServer("trenches_elements");
                TA_locations = FillFromServer("locations");
                TA_intermediate_poles = FillFromServer("intemediate_poles");

                // Command builders derive INSERT, UPDATE and DELETE commands from each adapter's
                // SELECT; only these four tables get them, and SaveChanges and RemoveDwgobject
                // write through three of them.
                CB_dwgobjects = new MySqlCommandBuilder(TA_dwgobjects);
                CB_dwgobjects_elements = new MySqlCommandBuilder(TA_dwgobjects_elements);
                CB_standard_projects = new MySqlCommandBuilder(TA_standard_projects);
                CB_elements = new MySqlCommandBuilder(TA_elements);

                //the local copy gets the server's catalogue for the next offline start
                CreateZIP();
            }

            // The user database is built in both modes, after the catalogue is in place.
            userDB = new Userdatabase();
            userDB.ReadBlocks();
        }          

        static MySqlDataAdapter FillFromServer(string table)
        {
            // The table name is joined straight into the query, and Fill creates or fills a
            // DataSet table of that same name.
            var adapter = new MySqlDataAdapter("SELECT * FROM " + table, Properties.Settings.Default.ixdelorConnectionString);
            adapter.Fill(myDataSet, table);
            return adapter;
        }
       
        /// <summary>
        /// A HEAD request fetches only the headers of the published file, and any failure returns
        /// false, so an unreachable server never triggers an update. The result is true only when
        /// Last-Modified is strictly later than the local file's write time; a missing local file
        /// reads as 1601-01-01 from GetLastWriteTime, so any published date wins. CreateZIP
        /// rewrites the local file after a server load, which stamps it with the current time.
        /// </summary>
        public static bool UpdateIsRequired()
        {
            DateTime? datePublished = null;

            HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(dbFileWebAdress);
            request.Method = "HEAD";
            try
            {
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                        if (datePublished.ToString() != response.Headers.Get("Last-Modified"))
                            datePublished = response.LastModified;

                    request.Abort();

                }
            }
            catch
            {
                return false;
            }

            DateTime fileWriteTime = System.IO.File.GetLastWriteTime(dbFileLocal);
            
            

            // datePublished stays null unless the response was 200 OK, which counts as no update.
            if (datePublished == null) { return false; }
            if (DateTime.Compare((DateTime)datePublished, fileWriteTime) > 0) { return true; }

            return false;
        }

        /// <summary>
        /// The file goes to the temp path first and is accepted only if larger than 1024 bytes; it
        /// then replaces the local file while the old one moves to the backup path. Any exception
        /// yields false.
        /// </summary>
        public static bool DownloadFileFromWeb()
        {
            WebClient webClient = new WebClient();
            try
            {
                using (webClient)
                {
                    webClient.DownloadFile(new Uri(dbFileWebAdress), dbFileLocal_temp);
                }

                if (File.Exists(dbFileLocal_temp) && new FileInfo(dbFileLocal_temp).Length > 1024)
                {
                    // On a first download there is no local file to replace and back up yet.
                    if (File.Exists(dbFileLocal))
                        File.Replace(dbFileLocal_temp, dbFileLocal, dbFileLocal_backup);
                    else
                        File.Move(dbFileLocal_temp, dbFileLocal);
                    
                    return true;
                }
                else
                {
                    return false;                    
                }
               
               
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Throws FileNotFoundException when there is no backup. File.Replace moves the backup over
        /// the local file and passes null for a new backup, so the backup is used up and a second
        /// restore throws.
        /// </summary>
        public static void restoreBackup()
        {
            if (!File.Exists(dbFileLocal_backup)) { throw new FileNotFoundException(); } 

            File.Replace(dbFileLocal_backup, dbFileLocal, null);
        }

        /// <summary>
        /// Returns a MemoryStream holding the database.xml entry, left positioned at its end, which
        /// the caller rewinds and disposes. Throws FileNotFoundException if the entry is absent,
        /// and sets Date_of_xmlDataSource from the entry date.
        /// </summary>
        public static MemoryStream ExtractZipFile(string zipFileName)
        {
            const int bufferSize = 4096; // 4K is optimum
            var memStream = new MemoryStream();

            ZipFile zf = null;
            try
            {
                zf = new ZipFile(File.OpenRead(zipFileName));


                if (!String.IsNullOrEmpty(pass))
                {
                    zf.Password = pass;     // AES encrypted entries are handled automatically
                }


                ZipEntry entry = zf.GetEntry(fileNameInZIP);

                if (entry == null)
                {
                    throw new FileNotFoundException(string.Format("Файл {0} не найден в архиве.", fileNameInZIP));
                }

                Date_of_xmlDataSource = entry.DateTime.ToShortDateString(); 

                byte[] buffer = new byte[bufferSize];

                
                Stream zipStream = zf.GetInputStream(entry);
                StreamUtils.Copy(zipStream, memStream, buffer);                              
            }
            catch
            {
                throw;
            }
            finally
            {
                if (zf != null)
                {
                    // With IsStreamOwner set, Close also closes the FileStream opened by
                    // File.OpenRead, releasing the archive file even when extraction throws.
                    zf.IsStreamOwner = true; // Makes close also shut the underlying stream
                    zf.Close(); // Ensure we release resources
                }
            }
            return memStream;
        }

		
		 

        /// <summary>
        /// File.Create overwrites the local archive with a single database.xml entry holding the
        /// whole DataSet as XML.
        /// </summary>
        public static void CreateZIP()
        {
            //creating .zip file with database.xml            
            ZipOutputStream zipOutput = new ZipOutputStream(File.Create(dbFileLocal));
            zipOutput.Password = pass;

            ZipEntry entry = new ZipEntry(fileNameInZIP);
            entry.DateTime = DateTime.Now;
            // A 256-bit AES key size makes the entry AES-encrypted with the password set above.
            entry.AESKeySize = 256;

            zipOutput.PutNextEntry(entry);
            byte[] buffer = new byte[4096];

            using (MemoryStream ms = new MemoryStream())
            {
                myDataSet.WriteXml(ms);
                ms.Position = 0;
                StreamUtils.Copy(ms, zipOutput, buffer);
            }

            zipOutput.CloseEntry();

            zipOutput.IsStreamOwner = true;
            zipOutput.Close();
        }

        /// <summary>
        /// Sends Data as a form-encoded UTF-8 body (code page 65001) with a 100 second timeout.
        /// Failures come back as message text rather than exceptions, so callers must tell results
        /// from errors by content; on success the result is the X-SmartLinePost response header, or
        /// "Error" when that header is missing or empty.
        /// </summary>
        public static string Post(string Data)
        {
            var request = WebRequest.Create("http://downloads.example/addelements.php");
            request.Method = "POST";
            request.Timeout = 100000;
            request.ContentType = "application/x-www-form-urlencoded";
            byte[] postBytes = Encoding.GetEncoding(65001).GetBytes(Data);
            request.ContentLength = postBytes.Length;
            try
            {
                Stream requestStream = request.GetRequestStream();
                requestStream.Write(postBytes, 0, postBytes.Length);
                requestStream.Close();
            }
            catch (Exception ex)
            {
                return "Ошибка подключения: " + ex.Message;
            }

            string result = string.Empty;
            try
            {
                // GetResponse itself throws WebException for most error statuses, so those reach
                // the catch below as text.
                using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                {
                    if (response.StatusCode != HttpStatusCode.OK)
                     {
                        string message = String.Format("HttpWebResponse.StatusCode = {0}",
                        response.StatusCode);
                        response.Close();
                        return message;
                    }
                result = response.GetResponseHeader("X-SmartLinePost");
                if (string.IsNullOrEmpty(result)) result = "Error";
                }
            }
            catch (Exception ex)
            {
                return "Ошибка: " + ex.Message;
            }
            return result;
        }

        /// <summary>
        /// Writes pending edits of elements, dwgobjects and dwgobjects_elements through the server
        /// adapters, so LoadData must have run in MySQL mode. On failure RejectChanges undoes
        /// pending edits across the DataSet, but tables written earlier in the call were already
        /// accepted by their adapter, stay saved on the server and are not rolled back.
        /// </summary>
        public static void SaveChanges()
        {
            try
            {
                TA_elements.Update(myDataSet.Tables["elements"]);
                TA_dwgobjects.Update(myDataSet.Tables["dwgobjects"]);
                TA_dwgobjects_elements.Update(myDataSet.Tables["dwgobjects_elements"]);
                myDataSet.AcceptChanges();
            }
            catch
            {
                myDataSet.RejectChanges();
                throw;
            }
        }

        /// <summary>
        /// Marks each dwgobjects_elements row of the object deleted, then the dwgobjects row, and
        /// sends the link deletions before the object's. If no object has that id, Find returns
        /// null and the call throws after RejectChanges.
        /// </summary>
        public static void RemoveDwgobject(string id)
        {
            try
            {
                 var rows = myDataSet.Tables["dwgobjects_elements"].AsEnumerable()
                .Where(n => n.Field<string>("id_dwgobject") == id);

                foreach (DataRow row in rows)
                {
                    row.Delete();
                }

                 myDataSet.Tables["dwgobjects"].Rows.Find(id).Delete();

                 TA_dwgobjects_elements.Update(myDataSet.Tables["dwgobjects_elements"]);
                 TA_dwgobjects.Update(myDataSet.Tables["dwgobjects"]);

                 myDataSet.AcceptChanges();
            }
            catch
            {
                myDataSet.RejectChanges();
                throw;
            }

        }

        //методы
        public static string GetLocalizedText(DataRow row, string defaultColumnName)
        {
            // Looks for a column named after the default plus an underscore and the two-letter
            // language, so heading under an English culture gives heading_en. Russian, a missing
            // localized column or a null or empty localized value all fall back to the default
            // column; in that last case a null default is returned as null.
            if(row.Table == null){ throw new Exception(); }
            
            // Only string columns are accepted; any other type throws.
            if (row.Table.Columns[defaultColumnName].DataType != Type.GetType("System.String"))
            {
                throw new Exception();
            }
            
            string result; 
            string current_language = preferences.Culture.TwoLetterISOLanguageName;
            string currentColumnName = defaultColumnName + "_" + current_language;
 
            //select the value from the COLUMN
            if (current_language == "ru" || !row.Table.Columns.Contains(currentColumnName))
            {
                result = row.Field<string>(defaultColumnName) ?? string.Empty; //defaul value
            }
            else
            {
                if (row.Field<string>(currentColumnName) == null  || row.Field<string>(currentColumnName) == "")
                    {
                        result = row.Field<string>(defaultColumnName); //defaul value
                    }
                    else
                    {
                        result = row.Field<string>(currentColumnName) ?? string.Empty; //current locale value
                    }                
            }            

            return result;            
        }

        /// <summary>
        /// Same choice as GetLocalizedText but per column rather than per value: the localized
        /// column is returned whenever it exists and is a string, even if a given row leaves it
        /// empty.
        /// </summary>
        public static string GetLocalizedColumnName(string defaultColumnName, DataTable table)
        {
           if(table == null){ throw new Exception(); }        

            string current_language = preferences.Culture.TwoLetterISOLanguageName;
            string currentColumnName = defaultColumnName + "_" + current_language;

            if (table.Columns[defaultColumnName].DataType != Type.GetType("System.String"))
            {
                throw new Exception();
            }

            if (current_language == "ru" || !table.Columns.Contains(currentColumnName) ||
                table.Columns[currentColumnName].DataType != Type.GetType("System.String"))
            {
                return defaultColumnName;
            }
            else
            {
                return currentColumnName; 
            }
        }

        /// <summary>
        /// Matches by localized heading text, so the name must be given in the current language;
        /// First throws InvalidOperationException when no heading matches.
        /// </summary>
        public static int GetHeaderOrder(string header_Name)
        {
             return            
						myDataSet.Tables["specification_headings"].AsEnumerable()
                        .Where(n => GetLocalizedText(n, "heading") == header_Name)
                        .Select(n => n.Field<int>("order")).First();            
        }
    }
}
