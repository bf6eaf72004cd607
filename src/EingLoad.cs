/*
 * Moves parcels between the GML model and CAD documents. GMLtoITR sends concerned parcels (those
 * whose key is in CurrHrszList) to one document and all others to a second. ITRtoGML removes the
 * concerned parcels from the loaded GML and appends the document elements that carry a GEOBJ_ID
 * key.
 */
using System.Collections.Generic;
using System.Linq;
using ITRDoc;
using Gml = EingGml.EingGml;

namespace EingLoad
{
    public interface IWriteLog
    {
        void WriteLine(string msg);
        void WriteErrorLine(string msg);
    }

    public static class GML_ITR
    {
        internal static bool Erintett(Gml gml, Gml.FOLDRESZLETEK f)
        {
            // A linear scan per parcel that compares composite key strings.
            return gml.CurrHrszList.Any(k => Gml.GetFrszKey(k) == Gml.GetFrszKey(f));
        }

        public static void GMLtoITR(Gml gml, Document join, Document diss, IWriteLog log)
        {
            foreach (Gml.FOLDRESZLETEK f in gml.FOLDRESZLETEK_lst)
            {
                bool erintett = Erintett(gml, f);
                (erintett ? join : diss).Elements.Add(new Element { Attributes = f.Mezok, Points = f.Pontok });
                log.WriteLine($"{f.HRSZ} hrsz: {(erintett ? "érintett" : "szomszéd")}");
            }
        }
    }

    public static class ITR_GML
    {
        /// <summary>
        /// Az IBN földrészletei az érintettek helyére
        /// </summary>
        public static void ITRtoGML(Document itr, Gml beolvasott, out Gml result, IWriteLog log)
        {
            // CurrHrszList is not changed here, so the test still uses the loaded keys, and an
            // edited lot number such as 315/1 does not stop its old parcel from being replaced.
            int torolt = beolvasott.FOLDRESZLETEK_lst.RemoveAll(f => GML_ITR.Erintett(beolvasott, f));
            // The key only has to exist; an empty GEOBJ_ID still counts, while elements without
            // the key are skipped.
            var ujak = itr.Elements.Where(e => e.Attributes.ContainsKey("GEOBJ_ID")).Select(e => new Gml.FOLDRESZLETEK { Mezok = e.Attributes, Pontok = e.Points }).ToList();
            beolvasott.FOLDRESZLETEK_lst.AddRange(ujak);
            log.WriteLine($"{torolt} érintett helyett {ujak.Count} földrészlet: {string.Join(", ", ujak.Select(f => f.HRSZ))}");
            // The result is the same object as the input, changed in place.
            result = beolvasott;
        }
    }
}
