/*
 * COM-visible interface with the three operations EingCom offers its clients: GML-to-IBN
 * conversion, IBN-to-GML conversion and XSD validation.
 */
using System.Runtime.InteropServices;
using System.EnterpriseServices;

namespace EingCom
{
	[GuidAttribute("5c6b875c-141f-4fb7-8a2c-5287f4c5a34c"),
	ComVisible(true)]
	public interface IEingCom
	{
        void GmlToIbn(string gmlPath, string ibnTemplate, string ibnPath);
        void IbnToGml(string ibnPath, string veGmlPath, string vuGmlPath);
        string XsdValidation(string gmlPath, string rootXsdPath);
	}
}
