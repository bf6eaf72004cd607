/*
 * Reads a GML parcel file into a list of parcels and picks out the concerned ones: those whose
 * GEOBJ_ID appears in the document's gmlGeobjIds element. Each parcel holds its field values, its
 * flat coordinate list and its original element. Save writes the current list back into the
 * document that Load kept, so Load must run first. GetFrszKey builds the settlement|location|lot
 * key that is used to match parcels. Small helpers map location codes to names, and XsdValidation
 * reports schema problems line by line through IWriteLog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using EingLoad;

namespace EingGml
{
    public class GmlKey
    {
        public string TELEPULES_ID, FEKVES, HRSZ;
    }

    public class EingGml
    {
        /// <summary>
        /// E is the namespace of the parcel elements and their fields; G is the GML namespace used
        /// for ids, geometry and featureMembers.
        /// </summary>
        static readonly XNamespace E = "eing.foldhivatal.hu", G = "http://www.opengis.net/gml";

        public class FOLDRESZLETEK
        {
            /// <summary>
            /// Keyed by the local name of each child element, with geometry left out.
            /// </summary>
            public Dictionary<string, string> Mezok = new Dictionary<string, string>();

            /// <summary>
            /// Numbers in the order they appear in posList, not grouped into points.
            /// </summary>
            public List<double> Pontok = new List<double>();

            /// <summary>
            /// Save writes this element back as it is when it is set, so edits to Mezok or Pontok
            /// of a loaded parcel are not saved; parcels built in code have no element and are
            /// rebuilt from their fields.
            /// </summary>
            public XElement Elem;

            string Mezo(string nev)
            {
                string v;
                // A missing field gives "" rather than null, so keys and comparisons never see
                // null.
                return Mezok.TryGetValue(nev, out v) ? v : "";
            }

            public string GEOBJ_ID => Mezo("GEOBJ_ID");
            public string TELEPULES_ID => Mezo("TELEPULES_ID");
            public string FEKVES => Mezo("FEKVES");
            public string HRSZ => Mezo("HRSZ");
        }

        public List<FOLDRESZLETEK> FOLDRESZLETEK_lst = new List<FOLDRESZLETEK>();

        public List<GmlKey> CurrHrszList = new List<GmlKey>();

        readonly IWriteLog log;
        /// <summary>
        /// Kept from Load so that Save can write into the same document.
        /// </summary>
        XDocument doc;

        public EingGml(IWriteLog log, IWriteLog errorLog)
        {
            this.log = log;
        }

        /// <summary>
        /// Example: TELEPULES_ID 2810, FEKVES 3719 and HRSZ 315 give "2810|3719|315"; both
        /// overloads use the same format, so a parcel and a GmlKey match by plain string equality.
        /// </summary>
        public static string GetFrszKey(FOLDRESZLETEK f) => $"{f.TELEPULES_ID}|{f.FEKVES}|{f.HRSZ}";

        public static string GetFrszKey(GmlKey k) => $"{k.TELEPULES_ID}|{k.FEKVES}|{k.HRSZ}";

        /// <summary>
        /// Splits on whitespace and drops empty entries; a missing element casts to null, which
        /// becomes an empty array.
        /// </summary>
        static string[] Szavak(XElement e) => ((string)e ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);

        public void Load(string path)
        {
            doc = XDocument.Load(path);
            // ToDictionary throws on two child elements with the same name, and double.Parse
            // throws on a coordinate that is not a number.
            FOLDRESZLETEK_lst = doc.Descendants(E + "FOLDRESZLETEK").Select(e => new FOLDRESZLETEK
            {
                Elem = e,
                Mezok = e.Elements().Where(m => m.Name != E + "geometry").ToDictionary(m => m.Name.LocalName, m => m.Value),
                Pontok = Szavak(e.Descendants(G + "posList").FirstOrDefault()).Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToList()
            }).ToList();
            // Looked up without a namespace; if it is absent, ids is empty and no parcel is
            // concerned.
            string[] ids = Szavak(doc.Descendants("gmlGeobjIds").FirstOrDefault());
            // A parcel without GEOBJ_ID has "", which never matches, because the split drops empty
            // entries.
            CurrHrszList = FOLDRESZLETEK_lst.Where(f => ids.Contains(f.GEOBJ_ID)).Select(f => new GmlKey { TELEPULES_ID = f.TELEPULES_ID, FEKVES = f.FEKVES, HRSZ = f.HRSZ }).ToList();
            log.WriteLine($"{Path.GetFileName(path)}: {FOLDRESZLETEK_lst.Count} földrészlet, {CurrHrszList.Count} érintett");
        }

        public void Save(string path)
        {
            // First throws if the document has no featureMembers.
            XElement tagok = doc.Descendants(G + "featureMembers").First();
            // Removing every parcel element first detaches the kept Elem objects, so AddFirst
            // re-attaches them; dropped parcels vanish and the output order follows the list.
            doc.Descendants(E + "FOLDRESZLETEK").Remove();
            // A gml:id is written only for a non-empty GEOBJ_ID; the "R" format lets Load parse
            // back the same doubles.
            tagok.AddFirst(FOLDRESZLETEK_lst.Select(f => f.Elem ?? new XElement(E + "FOLDRESZLETEK",
                f.GEOBJ_ID == "" ? null : new XAttribute(G + "id", "fid-" + f.GEOBJ_ID),
                f.Mezok.Select(m => new XElement(E + m.Key, m.Value)),
                new XElement(E + "geometry", new XElement(G + "Polygon", new XElement(G + "exterior", new XElement(G + "LinearRing",
                    new XElement(G + "posList", string.Join(" ", f.Pontok.Select(p => p.ToString("R", CultureInfo.InvariantCulture)))))))))));
            doc.Save(path);
        }
    }

    public static class GML_utility
    {
        /// <summary>
        /// Parallel arrays: the code at index i maps to the name at i, and that name maps to the
        /// short form at i.
        /// </summary>
        static readonly string[] Kodok = { "3719", "3720", "3721" }, Nevek = { "Belterület", "Külterület", "Zártkert" }, Rovidek = { "bt", "kt", "zk" };

        static string Keres(string[] mibol, string[] mire, string s)
        {
            int i = Array.IndexOf(mibol, s);
            // Unknown values pass through unchanged, e.g. "3719" gives "Belterület", which gives
            // "bt", while "9999" stays "9999".
            return i < 0 ? s : mire[i];
        }

        public static string EingFekves_to_FekvesName(string eingFekves) => Keres(Kodok, Nevek, eingFekves);

        public static string FekvesShortName(string fekvesName) => Keres(Nevek, Rovidek, fekvesName);

        /// <summary>
        /// Only "2810" is mapped; every other id is returned as it is.
        /// </summary>
        public static string EingTelepulesId_To_Kozsegnev(string telepulesId) => Keres(new[] { "2810" }, new[] { "Liter" }, telepulesId);
    }

    public static class XsdValidation
    {
        public static void Validate(IWriteLog log, string rootXsdPath, string rootXsdDir, string gmlPath, string targetNamespace, string gmlNamespace)
        {
            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
            settings.ValidationFlags |= XmlSchemaValidationFlags.ReportValidationWarnings;
            // Errors go to WriteErrorLine and warnings to WriteLine, each prefixed with its line
            // number.
            settings.ValidationEventHandler += (o, e) => (e.Severity == XmlSeverityType.Error ? (Action<string>)log.WriteErrorLine : log.WriteLine)($"{e.Exception.LineNumber}. sor: {e.Message}");
            try
            {
                settings.Schemas.Add(gmlNamespace, Path.Combine(rootXsdDir, "gml/3.1.1/base/gml.xsd"));
                settings.Schemas.Add(targetNamespace, rootXsdPath);
                // Reading to the end drives the validation, and each problem reaches the handler
                // instead of throwing.
                using (XmlReader r = XmlReader.Create(gmlPath, settings))
                    while (r.Read())
                    {
                    }
            }
            catch (XmlException e)
            {
                log.WriteErrorLine($"{e.LineNumber}. sor: {e.Message}");
            }
        }
    }
}
