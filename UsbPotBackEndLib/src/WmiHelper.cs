/*
 * Watches WMI in the root\CIMV2 namespace for Win32_USBControllerDevice instances being created or
 * deleted, and relays each one as a UsbDeviceChange event carrying a fixed text message.
 * StartNotifications builds and starts two separate ManagementEventWatcher objects, one for each
 * event class, and keeps them in fields. StopNotifications stops whichever of those watchers
 * exist.
 */
using System;
using System.Management;

namespace UsbPotBackEndLib
{
    public class WmiHelper
    {
        #region Public Members

        /// <summary>
        /// Handlers receive this helper as sender and a fixed message string; no device details
        /// from the WMI event are passed on.
        /// </summary>
        public event EventHandler<string> UsbDeviceChange;

        // create objects
        ManagementEventWatcher mewCreation = null;
        /// <summary>
        /// Both watchers stay null until StartNotifications runs, and either may be stopped or left
        /// half-set-up if building or starting it throws.
        /// </summary>
        ManagementEventWatcher mewDeletion = null;

        #endregion // Public Members
        #region Public Methods
        /// <summary>
        /// starts the notifications
        /// </summary>
        public void StartNotifications()
        {
            // Each method catches its own exceptions, so a failure to start the creation watcher
            // does not prevent the deletion watcher from starting.
            AddHandler_DeviceCreation();
            AddHandler_DeviceDeletion();
        }

        /// <summary>
        /// stops the notifications
        /// </summary>
        public void StopNotifications()
        {
            try
            {
                // The null checks let this run before StartNotifications, and any exception from
                // Stop is caught and discarded.
                if (mewCreation != null)
                    mewCreation.Stop();
                if (mewDeletion != null)
                    mewDeletion.Stop();
            }
            catch (Exception ex)
            {
                string strMsg = ex.Message;

            }
        }
        #endregion // Public Methods

        #region Device Notifications
        // start listening for device creation notifications
        private void AddHandler_DeviceCreation()
        {
            // variables
            ManagementScope ms = new ManagementScope(@"root\CIMV2");
            ms.Options.EnablePrivileges = true;

            try
            {
                // define the query
                WqlEventQuery wql = new WqlEventQuery();
                wql.EventClassName = "__InstanceCreationEvent";
                // WITHIN 3 seconds makes WMI poll for the event, so a change can be reported up to
                // about three seconds late.
                wql.WithinInterval = new TimeSpan(0, 0, 3);
                // WQL class names are case-insensitive; this association class links a controller
                // to a device, so one plug-in may raise several events.
                wql.Condition = @"TargetInstance ISA 'Win32_USBControllerdevice'";

                // set up the event watcher
                mewCreation = new ManagementEventWatcher(ms, wql);

                // assign handler and listen
                mewCreation.EventArrived += new EventArrivedEventHandler(mewCreation_EventArrived);
                mewCreation.Start();

            }
            catch (Exception ex)
            {
                string strMsg = ex.Message;
                // The field keeps the created watcher, now stopped, so a later StopNotifications
                // still finds it non-null.
                if (mewCreation != null)
                    mewCreation.Stop();
            }

        }

        // start listening for device deletion notifications
        private void AddHandler_DeviceDeletion()
        {
            // variables
            ManagementScope ms = new ManagementScope(@"root\CIMV2");
            ms.Options.EnablePrivileges = true;

            try
            {
                // define the query
                WqlEventQuery wql = new WqlEventQuery();
                wql.EventClassName = "__InstanceDeletionEvent";
                wql.WithinInterval = new TimeSpan(0, 0, 3);
                // Uses the same condition and interval as the creation query.
                wql.Condition = @"TargetInstance ISA 'Win32_USBControllerdevice'";

                // set up the event watcher
                mewDeletion = new ManagementEventWatcher(ms, wql);

                // assign handler and listen
                mewDeletion.EventArrived += new EventArrivedEventHandler(mewDeletion_EventArrived);
                mewDeletion.Start();

            }
            catch (Exception ex)
            {
                string strMsg = ex.Message;
                if (mewDeletion != null)
                {
                    mewDeletion.Stop();
                }
            }
        }

        // handles device creation notification
        void mewCreation_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                // Raising is skipped when no handler is attached.
                if (UsbDeviceChange != null)
                {
                    UsbDeviceChange(this, "WMI: A USB device has been inserted.");
                }
            }
            catch (Exception ex)
            {
                // Exceptions thrown by subscribers are caught here and go no further.
                string strMsg = ex.Message;
            }
        }

        // handles device deletion notification
        void mewDeletion_EventArrived(object sender, EventArrivedEventArgs e)
        {
            try
            {
                if (UsbDeviceChange != null)
                {
                    UsbDeviceChange(this, "WMI: A USB device has been removed.");
                }
            }
            catch (Exception ex)
            {
                string strMsg = ex.Message;
            }
        }

        #endregion // Device Notifications
    }
}
