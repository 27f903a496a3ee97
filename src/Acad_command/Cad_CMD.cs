/*
 * Defines the ChCode AutoCAD command, which shows a modal form, takes the selected text objects
 * and options it returns, and rewrites each MText or DBText in one transaction. Strings that
 * ConvertFont reports as Vietnamese are converted from the source to the destination encoding
 * index. Other strings only get the chosen case change. A registry value and a date window can cap
 * the selection at five objects before conversion. Static helpers read the drawing's text style
 * table, and a nested extension-application class prints a start-up hint on load.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ConvertDB;

using Microsoft.Win32;

using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.ApplicationServices;


using acad = Autodesk.AutoCAD.ApplicationServices.Application;
using Autodesk.AutoCAD.EditorInput;

namespace Acad_command
{
    public class Cad_CMD
    {
        /// <summary>
        /// UsePickSet lets the command start with objects already selected, but the objects
        /// processed below come from the form's data.
        /// </summary>
        [CommandMethod("ChCode", CommandFlags.UsePickSet)]
        public void ChangeCodeDialog()
        {
            Document doc = acad.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;
            DataChangeCode DataInput = null;
            using (AcadForm frm = new AcadForm())
            {
                // Cancelling ends the command before any transaction starts. The using block
                // disposes the form on both paths, after its data reference has been copied out.
                if (acad.ShowModalDialog(frm) != System.Windows.Forms.DialogResult.OK)
                    return;
                else
                    DataInput = frm.data;
            }
            // Processes pending Windows Forms messages before the edits start.
            System.Windows.Forms.Application.DoEvents();

            ObjectIdCollection objCol = DataInput.objCol;
            int source = DataInput.Source;
            int dest = DataInput.Dest;
            string style = DataInput.Style;
            string charCase = DataInput.ChCase;
            using (Transaction tx = db.TransactionManager.StartTransaction())
            {
                #region ... trial version (5 objects)
                // CreateSubKey opens the key or creates it, so on a first run GetValue falls back
                // to its default of 0.
                RegistryKey rk = Registry.CurrentUser.CreateSubKey("Software\\dotNet\\ConvertDB");
                DateTime dt = System.DateTime.Now;
                DateTime today = dt.Date;
                DateTime dateFrom = Convert.ToDateTime("2011/11/30"); // valid data
                DateTime dateTo = Convert.ToDateTime("2012/12/15");
                // n is positive when today is before the window's start, and m is positive when
                // today is past its end. Either one, or a stored value of 2, triggers the cap.
                int n = System.DateTime.Compare(dateFrom, today);
                int m = System.DateTime.Compare(today, dateTo);
                int keyValue = (int)rk.GetValue("ConvertTV", 0);
                // The cap applies only to selections larger than five. For example, eight objects
                // outside the window leave only the first five, and the final message then reports
                // 5.
                if (objCol.Count > 5)
                {
                    if (n > 0 || m > 0 || keyValue == 2)
                    {
                        // A stored 1 is left as is. Any other value becomes 2, so later runs hit
                        // the cap even inside the date window.
                        if (keyValue != 1)
                            rk.SetValue("ConvertTV", 2);

                        ed.WriteMessage("\nThe trial period has expired!\nOnly five(05) objects can be converted.");

                        ObjectIdCollection newIdCollection = new ObjectIdCollection();
                        for (int i = 0; i < 5; i++)
                        {
                            newIdCollection.Add(objCol[i]);
                        }
                        objCol.Clear();
                        objCol = newIdCollection;
                    }
                }
                #endregion

                #region TextStyle ID in Cad after change Style
                // Stays the default ObjectId when no style name was given. GetTextStyleID also
                // returns the default when the name is not in the table.
                ObjectId id = new ObjectId();
                if (style != string.Empty)
                {
                    id = GetTextStyleID(db, style);
                }
                #endregion

                #region font convert

                ConvertFont fromFont = new ConvertFont();

                // Any other string leaves CharCase unassigned here.
                switch (charCase)
                {
                    case "Normal":
                        fromFont.CharCase = FontCase.Normal;
                        break;
                    case "UpperCase":
                        fromFont.CharCase = FontCase.UpperCase;
                        break;
                    case "LowerCase":
                        fromFont.CharCase = FontCase.LowerCase;
                        break;
                }

                // GetIndex maps both form indexes. An unmapped destination falls back to iNOSIGN,
                // while an unmapped source is passed on as iNotKnown.
                FontIndex fromFontIndex = GetIndex(source);
                FontIndex toFontIndex = GetIndex(dest);
                if (toFontIndex == FontIndex.iNotKnown) toFontIndex = FontIndex.iNOSIGN;
                foreach (ObjectId objID in objCol)
                {
                    // Every object is opened for write in the one transaction, so no change is
                    // saved unless Commit below is reached.
                    DBObject entity = tx.GetObject(objID, OpenMode.ForWrite);
                    if (entity is MText)
                    {
                        MText Mtx = entity as MText;
                        string text = Mtx.Contents;
                        // Text reported as Vietnamese gets only the Convert call here, with the
                        // case option already set on fromFont.CharCase above. Other text is upper-
                        // or lower-cased directly, and "Normal" leaves it unchanged.
                        if (fromFont.isVietnamese(text))
                        {
                            fromFont.Convert(ref text, fromFontIndex, toFontIndex);
                            Mtx.Contents = text;
                        }
                        else
                        {
                            switch (charCase)
                            {
                                case "UpperCase":
                                    text = text.ToUpper();
                                    break;
                                case "LowerCase":
                                    text = text.ToLower();
                                    break;
                            }
                            Mtx.Contents = text;
                        }
                        // The style is applied after the contents are written, and only when a
                        // style name was chosen.
                        if (style != string.Empty) Mtx.SetTextStyleId(id);
                    }
                    else
                    {
                        // Every object that is not MText is handled as DBText.
                        DBText Tx = entity as DBText;
                        string text = Tx.TextString;
                        if (fromFont.isVietnamese(text))
                        {
                            fromFont.Convert(ref text, fromFontIndex, toFontIndex);
                            Tx.TextString = text;
                        }
                        else
                        {
                            switch (charCase)
                            {
                                case "UpperCase":
                                    text = text.ToUpper();
                                    break;
                                case "LowerCase":
                                    text = text.ToLower();
                                    break;
                            }
                            Tx.TextString = text;
                        }
                        if (style != string.Empty) Tx.SetTextStyleId(id);
                    }
                }
                #endregion
                // Commit comes before the message, so the count shown is that of the objects
                // written, which is five when the cap applied.
                tx.Commit();

                // FontArr and FontArrDes are indexed with the raw form positions, not with the
                // mapped FontIndex values.
                ed.WriteMessage("\nĐã chuyển bảng mã của <{0} Text,Mtext> từ  <<{1}>> qua <<{2}>> .",
                    objCol.Count, AcadForm.FontArr[source], AcadForm.FontArrDes[dest]);
                objCol.Clear();
            }
        }

        /// <summary>
        /// Maps a form list position to an encoding index: 0 gives iUNI, 1 iVNI, 2 iTCV, 3 iUTH and
        /// 4 iUTF, and any other value gives iNotKnown. The order differs from the enum's numbers;
        /// for example, position 4 gives iUTF, whose value is 1.
        /// </summary>
        FontIndex GetIndex(int index)
        {
            if (index == 0) return FontIndex.iUNI;
            if (index == 1) return FontIndex.iVNI;
            if (index == 2) return FontIndex.iTCV;
            if (index == 3) return FontIndex.iUTH;
            if (index == 4) return FontIndex.iUTF;
            return FontIndex.iNotKnown;
        }
        #region Lay danh sach Style
        /// <summary>
        /// Opens its own read-only transaction and returns the names of all records in the text
        /// style table, in the table's iteration order.
        /// </summary>
        public static List<string> GetTextStyleInDwg(Database db)
        {
            List<string> ListTStyle = new List<string>();
            using (Transaction tx = db.TransactionManager.StartTransaction())
            {
                TextStyleTable tsTable = (TextStyleTable)tx.GetObject(db.TextStyleTableId, OpenMode.ForRead);
                foreach (ObjectId id in tsTable)
                {
                    TextStyleTableRecord tstr = (TextStyleTableRecord)tx.GetObject(id, OpenMode.ForRead);
                    ListTStyle.Add(tstr.Name);
                }

                tx.Commit();
            }
            return ListTStyle;
        }
        #endregion

        // Return a textstyle ObjectId by its (string) name
        public static ObjectId GetTextStyleID(Database db, string txtStyleName)
        {
            ObjectId textStyleId = new ObjectId();
            using (Transaction tx = db.TransactionManager.StartTransaction())
            {
                TextStyleTable tsTable = (TextStyleTable)tx.GetObject(db.TextStyleTableId, OpenMode.ForRead);
                // Has is checked first, so a missing name leaves the default ObjectId instead of
                // reaching the indexer.
                if (tsTable.Has(txtStyleName))
                {
                    textStyleId = tsTable[txtStyleName];
                }
                tx.Commit();

            }
            return textStyleId;
        }
        // Returns the name of the currently active TextStyle in a DWG
        public static string GetCurrentTextStyle(Database db)
        {
            string sReturn;
            using (Transaction tx = db.TransactionManager.StartTransaction())
            {
                // db.Textstyle holds the current style's ObjectId. The record is opened only to
                // read its name.
                TextStyleTableRecord tr = tx.GetObject(db.Textstyle, OpenMode.ForRead) as TextStyleTableRecord;
                sReturn = tr.Name;
                tx.Commit();
            }
            return sReturn;
        }

        /// <summary>
        /// AutoCAD calls Initialize when the assembly loads and Terminate on unload. Terminate does
        /// nothing here.
        /// </summary>
        public class Entrypoint : IExtensionApplication
        {
            /// <summary>
            /// Runs when the assembly is loaded and writes to the active document's command line; with
            /// no document open, as at startup, there is no command line and it writes nothing.
            /// </summary>
            public void Initialize()
            {
                Document doc = acad.DocumentManager.MdiActiveDocument;
                if (doc == null) return;
                Editor ed = doc.Editor;
                ed.WriteMessage("{0}   << By author@example.com, © 2010 >>", Environment.NewLine);
                ed.WriteMessage("{0}Gõ lệnh < ChCode > để bắt đầu.", Environment.NewLine);
            }

            public void Terminate()
            {
            }
        }
    }
}
