using VNDBUtils;

namespace WelraVan
{
    public partial class VNProject
    {
        /// <summary>
        /// The project's data store of that type: its own Dat and Def stores, or the installation's.
        /// </summary>
        public VNDataStore GetDataStore(DataStoreType dsType)
        {
            return new VNDataStore(m_oMqProject.GetAllDataStores().GetDataStoreByType((int)dsType));
        }

        /// <summary>
        /// The project's fields, made on first access.
        /// </summary>
        public FieldCollection Fields
        {
            get
            {
                if (m_oFields == null)
                    m_oFields = new FieldCollection(m_oMqProject.Fields);
                return m_oFields;
            }
        }
    }
}
