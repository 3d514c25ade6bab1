/*
 * A bindable key/value option with an enabled flag, plus static helpers that switch that flag
 * across a list. Each setter raises NotifyPropertyChanged only when the value actually changes.
 * Callers can clear every flag with DisableAllElements, turn back on those whose Value matches
 * with EnableElement, then read the outcome through EnableElementsCount or GetFirstEnabledElement.
 */
using System.Runtime.InteropServices;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace LibraryCore.Models
{
    public class M_DeviceOption : BaseViewModel
    {
        private string _key;
        private string _value;
        private bool _isEnabled;


        public string Key
        {
            get { return _key; }
            set
            {
                if (_key != value)
                {
                    _key = value;
                    NotifyPropertyChanged("Key");
                }
            }
        }

        public string Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = value;
                    NotifyPropertyChanged("Value");
                }
            }
        }

        public bool IsEnabled
        {
            [return: MarshalAsAttribute(UnmanagedType.U1)]
            get { return _isEnabled; }
            [param: MarshalAsAttribute(UnmanagedType.U1)]
            set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    NotifyPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Starts enabled; the property setters run here, so change notifications may be raised
        /// during construction.
        /// </summary>
        public M_DeviceOption(string key, string value)
        {
            Key = key;
            Value = value;
            IsEnabled = true;
        }


        /// <summary>
        /// Leaves Key and Value null and IsEnabled false.
        /// </summary>
        public M_DeviceOption()
        {

        }

        /// <summary>
        /// Equal only when Key, Value and IsEnabled all match; a null argument gives false.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool IsEqual(M_DeviceOption value)
        {
            if (this == null && value == null)
            {
                return true;
            }
            else if (this == null && value != null)
            {
                return false;
            }

            else if (value == null && this != null)
            {
                return false;
            }
            else
            {
                return Key == value.Key && Value == value.Value && IsEnabled == value.IsEnabled;
            }
        }

        public static void DisableAllElements(List<M_DeviceOption> collection)
        {
            // A null list is ignored here, whereas the EnableElement overloads throw on a null
            // list.
            if (collection == null)
                return;
            for (int i = 0; i < collection.Count; i++)
            {
                collection[i].IsEnabled = false;
            }
        }

        public static void EnableElement(List<M_DeviceOption> collection, List<M_DeviceOption> elements)
        {

            for (int b = 0; b < elements.Count; b++)
            {
                EnableElement(collection, elements[b]);
            }

        }

        /// <summary>
        /// Matches on Value, not Key, and enables every match rather than only the first.
        /// </summary>
        public static void EnableElement(List<M_DeviceOption> collection, M_DeviceOption element)
        {

            for (int i = 0; i < collection.Count; i++)
            {
                if (collection[i].Value == element.Value)
                {
                    collection[i].IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Zero for an empty list; a null list throws.
        /// </summary>
        public static int EnableElementsCount(List<M_DeviceOption> collection)
        {
            int count = 0;
            for (int i = 0; i < collection.Count; i++)
            {
                if (collection[i].IsEnabled)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Returns null for an empty list or when nothing is enabled.
        /// </summary>
        public static M_DeviceOption GetFirstEnabledElement(List<M_DeviceOption> collection)
        {
            for (int i = 0; i < collection.Count; i++)
            {
                if (collection[i].IsEnabled)
                    return collection[i];
            }

            return null;
        }


        /// <summary>
        /// True only when both Key and Value are null or empty; one filled field makes the option
        /// non-empty.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        public bool IsEmpty()
        {
            return (string.IsNullOrEmpty(Key) && string.IsNullOrEmpty(Value));
        }
    }
}
