/*
 * Holds the main window's voltage and current limits as change-notifying properties, the helper
 * objects that the window's event handlers keep, and the PropertyChanged event the limits raise.
 * Each limit setter stores its value and then calls OnPropertyChanged with its own property name,
 * so listeners to PropertyChanged re-read that value.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.IO.Ports;
using System.Windows.Threading;
using System.Windows.Media.Animation;
using Microsoft.Win32;
using System.Management;
using NationalInstruments.NI4882;
using BusClass;
using RegClass;
using CommClass;
using DisplayClass;

// $Rev$ - Revision of last commit 
// $Date$ - Date of last commit

namespace SelneTra {
    public partial class MainTab : Window {
        #region AccessInfo
        /// <summary>
        /// Every assignment raises PropertyChanged, even when the new value equals the old one,
        /// because nothing compares the values before notifying.
        /// </summary>
        public int MaxVoltage {
            get { return _maxVoltage; }
            set {
                _maxVoltage = value;
                // The string must match the property name exactly, or listeners that filter by
                // name keep the old value.
                OnPropertyChanged ( "MaxVoltage" );
            }
        }
        public int MinVoltage {
            get { return _minVoltage; }
            set {
                _minVoltage = value;
                OnPropertyChanged ( "MinVoltage" );
            }
        }
        public int MaxCurrent {
            get { return _maxCurrent; }
            set {
                _maxCurrent = value;
                OnPropertyChanged ( "MaxCurrent" );
            }
        }
        public int MinCurrent {
            get { return _minCurrent; }
            set {
                _minCurrent = value;
                OnPropertyChanged ( "MinCurrent" );
            }
        }
        #endregion AccessInfo

        #region CreateObjects
        /// <summary>
        /// Helper objects kept as private properties; the handlers in the window replace wrCommand
        /// and dmCmd with new instances on each call rather than reusing earlier ones.
        /// </summary>
        private BusClass.busMethods bmCmd {
            get;
            set;
        }
        private procCommands wrCommand {
            get;
            set;
        }
        private displayMethods dmCmd {
            get;
            set;
        }
        private GenericWin agCmd {
            get;
            set;
        }
        private registryCall rrMethod {
            get;
            set;
        }
        #endregion


        #region PropertyChangedEventHandler
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null check covers the case of no subscribers, when the event is null and invoking it
        /// would throw.
        /// </summary>
        protected void OnPropertyChanged ( string propertyName ) {
            if ( PropertyChanged != null )
                PropertyChanged ( this, new PropertyChangedEventArgs ( propertyName ) );
        }
        #endregion PropertyChangedEventHandler
    }
}
