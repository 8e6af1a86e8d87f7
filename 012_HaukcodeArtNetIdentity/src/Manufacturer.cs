/*
 * Holds a manufacturer's organization name and company name. It resolves a manufacturer from an
 * ESTA code by passing the code to a lookup.
 */
namespace Haukcode.ArtNetIdentity
{
    public class Manufacturer
    {
        public string OrganizationName { get; set; }
        public string CompanyName { get; set; }
        public Manufacturer() { }
        /// <summary>
        /// OrganizationName stays null when only the company name is given.
        /// </summary>
        internal Manufacturer(string companyName)
        {
            CompanyName = companyName;
        }
        internal Manufacturer(string organizationName, string companyName)
        {
            OrganizationName = organizationName;
            CompanyName = companyName;
        }

        public static Manufacturer FromEstaCode(int estaCode)
        {
            return Lookup.EstaManufacturer.GetEstaName(estaCode);
        }
    }
}
