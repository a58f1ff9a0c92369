/*
 * Holds the values of one row-level attachment and turns them into a field/value string for a
 * project row. A FieldCollection must be supplied first, either through the constructor that takes
 * one or through InitCOM, which wraps a COM field collection. The property setters then fill the
 * six values. GetQueryString looks up each field by its GID and serializes the pairs with
 * ToStringIDs.
 */
using System;
using VNDBUtils;
using MqUtilsNET;

namespace WelraVan
{
    /// <summary>
    /// 
    /// 1.13.0.0		05.10.2009	New class - to deal with row level attachments
    ///                         in <see cref="VNProject" />
    /// 1.9.2.0         06.15.2010  Use GetFieldByGID instead of hard-coded field name passed to FieldCoollection
    /// 
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("8A6241E8-4B25-4B10-A401-8D5774D5966C")]
    public class VNAttachment : IVNAttachment
    {
        #region CONSTANTS
        /// <summary>
        /// These strings are passed to GetFieldByGID as field GIDs; they are not used directly as
        /// column names.
        /// </summary>
        public const string FLD_ID = "Attachment - ID";
        public const string FLD_NAME = "Attachments";
        public const string FLD_URL = "Attachment - URL";
        public const string FLD_SOURCE = "Attachment - Source";
        public const string FLD_ADDED_DATE = "Attachment - Added Date";
        public const string FLD_CATEGORY = "Attachment - Category";
        #endregion

        #region VARIABLES
        private int m_iID;
        private string m_sName;
        private string m_strURL;
        private AttachmentSource m_iSource;
        private DateTime m_dAddedDate;
        private int m_iCategory;
        /// <summary>
        /// Set only by Initialize. It stays null after the parameterless constructor until InitCOM
        /// runs, and GetQueryString needs it.
        /// </summary>
        private FieldCollection m_oFlds;
        #endregion

        #region PROPERTIES
        public int ID
        {
            get { return this.m_iID; }
            set { this.m_iID = value; }
        }

        public string Name
        {
            get { return this.m_sName; }
            set { this.m_sName = value; }
        }

        public string URL
        {
            get { return this.m_strURL; }
            set { this.m_strURL = value; }
        }

        public AttachmentSource Source
        {
            get { return this.m_iSource; }
            set { this.m_iSource = value; }
        }

        public DateTime AddedDate
        {
            get { return this.m_dAddedDate; }
            set { this.m_dAddedDate = value; }
        }

        public int Category
        {
            get { return this.m_iCategory; }
            set { this.m_iCategory = value; }
        }

        #endregion

        #region CONSTRUCTOR / INITIALIZER
        /// <summary>
        /// The constructor
        /// </summary>
        public VNAttachment(FieldCollection oFlds)
        {
            this.Initialize(oFlds);
        }

        /// <summary>
        /// Leaves the field collection unset, so InitCOM must be called before GetQueryString.
        /// </summary>
        public VNAttachment() { }

        private void Initialize(FieldCollection oFlds)
        {
            m_oFlds = oFlds;
        }

        /// <summary>
        /// Wraps the COM field collection in a FieldCollection and stores it the same way the other
        /// constructor does.
        /// </summary>
        public void InitCOM(MqDBTools404.CMqFieldCollection oFlds)
        {
            this.Initialize(new FieldCollection(oFlds));
        }
        #endregion

        #region METHODS
        public string GetQueryString()
        {
            // All six values are added every time, including defaults such as 0, an empty DateTime
            // or a null Name when a setter was never called.
            VNFldValueCollection oFldValues = new VNFldValueCollection();
            oFldValues.Add(m_oFlds.GetFieldByGID(FLD_ID), this.m_iID);
            oFldValues.Add(m_oFlds.GetFieldByGID(FLD_NAME), this.m_sName);
            oFldValues.Add(m_oFlds.GetFieldByGID(FLD_SOURCE), this.m_iSource);
            oFldValues.Add(m_oFlds.GetFieldByGID(FLD_URL), this.m_strURL);
            oFldValues.Add(m_oFlds.GetFieldByGID(FLD_ADDED_DATE), this.m_dAddedDate);
            oFldValues.Add(m_oFlds.GetFieldByGID(FLD_CATEGORY), this.m_iCategory);

            return oFldValues.ToStringIDs();
        }
        #endregion

    }
}
