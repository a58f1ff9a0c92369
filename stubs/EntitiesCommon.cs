// Stand-in for the maker's Entities.Common library: the plain data classes that WelraVan fills.
namespace Entities.Common
{
    public class GSuiteCredentials
    {
        public string API_DirectoryCustomerId { get; set; }
        public string API_DirectoryKEY { get; set; }
    }

    public class SettingParameter
    {
        public int nId { get; set; }
        public string tValue { get; set; }
        public string tName { get; set; }
        public string Description { get; set; }
        public string tValidationRule { get; set; }
        public int nType { get; set; }
    }
}
