/*
 * Exposes GML-to-IBN conversion, IBN-to-GML conversion and XSD validation to COM clients,
 * reporting progress through events. The conversion methods pass the component itself into the
 * EingGml and GML_ITR/ITR_GML calls as a log sink, so any line written through IWriteLog becomes a
 * ProgressMessage event. XsdValidation instead collects messages in a private Logger and returns
 * at most 100 of them as one string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.EnterpriseServices;
using System.IO;
using EingGml;
using EingLoad;
using ITRDoc;

namespace EingCom
{
    /// <summary>
    /// ClassInterfaceType.None leaves IEingCom and the IExporterComEvents source interface as the
    /// only ways in; COM binds the events to the source interface's methods by name.
    /// </summary>
    [Guid("5c6b875c-141f-4fb7-8a2c-5287f4c5a34d")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IExporterComEvents))]
    [ComVisible(true)]
    public class EingCom : ServicedComponent, IEingCom, IWriteLog
    {
        #region Events

        public delegate void ComOnMessage(string message);

        public delegate void ComOnProgressPercent(int percent);

        /// <summary>
        /// Esemény (delegátus). Kimeneti információt ad tovább a hívó felé
        /// </summary>
        public event ComOnMessage ProgressMessage;

        /// <summary>
        /// Esemény (delegátus). A folyamat előrehaladását mondja meg a hívó felé
        /// </summary>
        public event ComOnProgressPercent ProgressPercent;

        #endregion

        /// <summary>
        /// Collects validation output in memory. Each message is flattened to a single line ending
        /// in a newline, so appending entries yields one message per line.
        /// </summary>
        private class Logger : IWriteLog
        {
            public List<string> Warings = new List<string>();

            public List<string> Errors = new List<string>();

            #region IWriteLog Members

            public void WriteErrorLine(string msg)
            {
                Errors.Add(msg.Replace(Environment.NewLine, " ") + Environment.NewLine);
            }

            public void WriteLine(string msg)
            {
                Warings.Add(msg.Replace(Environment.NewLine, " ") + Environment.NewLine);
            }

            #endregion
        }

        #region IEingCom Members

        /// <summary>
        /// Loads the GML and loads the template twice, building one document for the main output
        /// and one for the neighbour output. Both are saved after conversion, and progress is
        /// reported at 50 and 100.
        /// </summary>
        public void GmlToIbn(string gmlPath, string ibnTemplate, string ibnPath)
        {
            EingGml.EingGml lEingGml = new EingGml.EingGml(this, this);
            lEingGml.Load(gmlPath);

            // Two separate loads of the same template let each output start from identical
            // content.
            Document lITRJoinDoc = new Document(0);
            lITRJoinDoc.Load(ibnTemplate);

            Document lITRDissDoc = new Document(0);
            lITRDissDoc.Load(ibnTemplate);

            string szomszedokLista = "";


            // Builds a semicolon-separated list with four pipe-separated fields per key:
            // municipality name, short fekves name, HRSZ and the GEOBJ_ID of the matching
            // FOLDRESZLETEK. Two keys give "N1|F1|H1|G1;N2|F2|H2|G2".
            foreach (GmlKey key in lEingGml.CurrHrszList)
            {
                string FekvesShortName = GML_utility.FekvesShortName(GML_utility.EingFekves_to_FekvesName(key.FEKVES));

                EingGml.EingGml.FOLDRESZLETEK currFoldreszlet = lEingGml.FOLDRESZLETEK_lst.FirstOrDefault(r => EingGml.EingGml.GetFrszKey(r) == EingGml.EingGml.GetFrszKey(key));

                if (szomszedokLista.Length == 0)
                    szomszedokLista = $"{GML_utility.EingTelepulesId_To_Kozsegnev(key.TELEPULES_ID)}|{FekvesShortName}|{key.HRSZ}|{currFoldreszlet.GEOBJ_ID}";
                else
                    szomszedokLista += $";{GML_utility.EingTelepulesId_To_Kozsegnev(key.TELEPULES_ID)}|{FekvesShortName}|{key.HRSZ}|{currFoldreszlet.GEOBJ_ID}";



            }

            GML_ITR.GMLtoITR(lEingGml, lITRJoinDoc, lITRDissDoc, this);
            Fire_ProgressPercent(50);

            // Name and list are encoded as UTF-16; the GML file's own bytes are appended
            // unchanged.
            byte[] fileNameBytes = Encoding.Unicode.GetBytes(Path.GetFileName(gmlPath));
            byte[] szomszedokBytes = Encoding.Unicode.GetBytes(szomszedokLista);
            byte[] fileBytes = File.ReadAllBytes(gmlPath);
            // The record goes only into the main document, and only before Save, so that Save
            // writes it.
            lITRJoinDoc.AppendVV2024DataRec(fileNameBytes, szomszedokBytes, fileBytes);


            //Mentés, IBN fájlok lezárása
            lITRJoinDoc.Save(ibnPath);
            lITRJoinDoc.Close();
            lITRJoinDoc = null;

            // ChangeExtension replaces the last extension, so "out.ibn" becomes "out.szomszéd.ibn"
            // next to the main output.
            lITRDissDoc.Save(Path.ChangeExtension(ibnPath, ".szomszéd.ibn"));
            lITRDissDoc.Close();
            lITRDissDoc = null;
            Fire_ProgressPercent(100);
        }

        /// <summary>
        /// The GML at veGmlPath is only read, as input to ITRtoGML; the result is a new object
        /// saved to vuGmlPath.
        /// </summary>
        public void IbnToGml(string ibnPath, string veGmlPath, string vuGmlPath)
        {
            Document lITR = new Document(0);
            lITR.Load(ibnPath);

            EingGml.EingGml beolvasottEingGml = new EingGml.EingGml(this, this);
            beolvasottEingGml.Load(veGmlPath);
            Fire_ProgressPercent(50);

            EingGml.EingGml lEingGml;
            ITR_GML.ITRtoGML(lITR, beolvasottEingGml, out lEingGml, this);
            lEingGml.Save(vuGmlPath);
            lITR.Close();
            Fire_ProgressPercent(100);
        }

        public string XsdValidation(string gmlPath, string rootXsdPath)
        {
            string rootXsdDir = Path.GetDirectoryName(rootXsdPath);

            Logger lLogger = new Logger();

            // The private Logger is passed instead of this, so validation messages raise no
            // ProgressMessage events.
            EingGml.XsdValidation.Validate(lLogger, rootXsdPath, rootXsdDir, gmlPath, "eing.foldhivatal.hu", "http://www.opengis.net/gml");

            int warFaultCount = 0;

            StringBuilder lSelectedTextBuilder = new StringBuilder();
            // Errors go first, then warnings. Once 100 entries are taken, both loops stop: with 80
            // errors and 30 warnings, all 80 errors and 20 warnings are kept.
            foreach (string err in lLogger.Errors)
            {
                if (warFaultCount > 99)
                    break;

                lSelectedTextBuilder.Append(err);
                warFaultCount++;
            }

            foreach (string war in lLogger.Warings)
            {
                if (warFaultCount > 99)
                    break;

                lSelectedTextBuilder.Append(war);
                warFaultCount++;
            }

            // The notice is appended whenever the count reached 100.
            if (warFaultCount > 99)
                lSelectedTextBuilder.Append("Csak az első 100 hiba és figyelmeztetés került röggzítésre! Javításuk után újra ellenőrizni kell a fájlt!");

            // An empty string means that no error or warning was recorded.
            if (warFaultCount == 0)
                return "";
            else
            {
                return lSelectedTextBuilder.ToString();
            }
        }

        #endregion

        #region IWriteLog Members

        /// <summary>
        /// Plain lines and error lines both raise ProgressMessage, so COM clients get them with no
        /// severity marker.
        /// </summary>
        public void WriteLine(string msg)
        {
            Fire_ProgressMessage(msg);
        }

        public void WriteErrorLine(string msg)
        {
            Fire_ProgressMessage(msg);
        }
        #endregion

        #region Közvetlen esemény eléréehez szükséges csak sws és java esetén kell publikálni

        private void Fire_ProgressMessage(string message)
        {
            // An event with no subscribers is null; calling it without this check would throw.
            if (ProgressMessage != null)
                ProgressMessage(message);

        }

        private void Fire_ProgressPercent(int percent)
        {
            if (ProgressPercent != null)
                ProgressPercent(percent);

        }
        #endregion


    }
}
