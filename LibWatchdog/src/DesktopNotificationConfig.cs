/*
 * Keeps three desktop notification switches and moves them to and from the database through
 * Database. Load copies the first row of the desktop settings view into the fields, and Save
 * writes all three fields back in one update call.
 */
using System;
using System.Data;

namespace LibWatchdog
{
    /// <summary>
    /// Desktop user notification options
    /// </summary>
    [Serializable()]
    public class DesktopNotificationConfig
    {
        private bool _slideshowEnable;
        /// <summary>
        /// Slideshow of problem testpoints enable
        /// </summary>
        public bool SlideshowEnable
        { get { return _slideshowEnable; } set { _slideshowEnable = value; } }

        private bool _popupEnable;
        /// <summary>
        /// Popup of transition winforms enable
        /// </summary>
        public bool PopupEnable
        { get { return _popupEnable; } set { _popupEnable = value; } }

        private bool _beepEnable;
        /// <summary>
        /// Desktop sound enable
        /// </summary>
        public bool BeepEnable
        { get { return _beepEnable; } set { _beepEnable = value; } }

        /// <summary>
        /// Dataset save
        /// </summary>
        /// <param name="db"></param>
        public void Save(Database db)
        {
            if (db == null) { throw new ArgumentNullException("db"); }
            // Arguments alternate column and value, and all three switches are written each time,
            // whether or not they changed.
            db.ExecUpdate(
                DatabaseView.vw_DesktopNotifySettings_u,
                DatabaseColumn.DesktopNotifySettings.SlideshowEnable, _slideshowEnable,
                DatabaseColumn.DesktopNotifySettings.PopupEnable, _popupEnable,
                DatabaseColumn.DesktopNotifySettings.BeepEnable, _beepEnable);
        }

        /// <summary>
        /// Dataset load
        /// </summary>
        /// <param name="db"></param>
        public void Load(Database db)
        {
            if (db == null) { throw new ArgumentNullException("db"); }
            IDataReader rdr = db.QueryReader(DatabaseView.vw_DesktopNotifySettings);
            // Only the first row is read. If the view returns no rows, the fields keep their
            // previous values.
            if (rdr.Read())
            {
                // Each column is looked up by its enum name, for example "SlideshowEnable". The
                // bool cast throws if the value is DBNull or not boolean.
                _slideshowEnable = (bool)rdr[DatabaseColumn.DesktopNotifySettings.SlideshowEnable.ToString()];
                _popupEnable = (bool)rdr[DatabaseColumn.DesktopNotifySettings.PopupEnable.ToString()];
                _beepEnable = (bool)rdr[DatabaseColumn.DesktopNotifySettings.BeepEnable.ToString()];
            }
            rdr.Close();
        }
    }
}
