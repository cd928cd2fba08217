using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Utils;
using Entities;

namespace Logic
{
    /// <summary>
    /// Object that represents the settings file.
    /// Contains methods to add/remove elements to/from the settings file of the application.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// The XmlDocument that represents the contents of the settings file.
        /// </summary>
        private XmlDocument settingsXml;

        /// <summary>
        /// Initializes this object with the settings XML document 
        /// read from the settings file. 
        /// </summary>
        public Settings()
        {
            this.settingsXml = new XmlDocument();
            // Reads the whole file once; later changes to the file on disk are not seen by this
            // instance.
            this.settingsXml.Load(Utils.FileSystem.SettingsPath);
        }

        /// <summary>
        /// Gets a dictionary of all the subtypes of expenses where the 
        /// keys are the types and the values are lists of corresponding subtypes.
        /// </summary>
        public Dictionary<string, List<string>> SubTypes
        {
            get
            {
                return IO.GetSubTypes(this.settingsXml);
            }
        }

        /// <summary>
        /// Gets a list of all the types of expenses.
        /// </summary>
        public List<string> Types
        {
            get
            {
                List<string> lstTypes = new List<string>();
            
                try
                {
                    foreach (string key in this.SubTypes.Keys)
                    {
                        lstTypes.Add(key);
                    }

                    // Sorted alphabetically with the default string comparer, independent of the
                    // order in the file.
                    lstTypes.Sort();
                    return lstTypes;
                }
                catch (Exception ex)
                {
                    // Any failure while reading the types is rethrown wrapped, with the cause kept
                    // as the inner exception.
                    throw new PpcExpenseException("SubTypes is not initialized", ex);
                }
            }
        }

        /// <summary>
        /// Adds a new subtype and its association to the given type 
        /// to the settings XML document.
        /// If the association already exists the method does nothing.
        /// </summary>
        /// <param name="type">The type to which newSubtype is associated</param>
        /// <param name="newSubtype">
        /// The new subtype which might or might not already be associated to any types</param>
        public void AddSubType(string type, string newSubtype)
        {
            // Names are quoted through ToXPathLiteral so apostrophes or double quotes in them
            // cannot break the XPath expression.
            string subTypeXpath = string.Format("/settings/types/type[@name={0}]/subtype[@name={1}]", ToXPathLiteral(type), ToXPathLiteral(newSubtype));
            // Checks for the pair, so the same subtype name may sit under several types.
            if (this.settingsXml.SelectSingleNode(subTypeXpath) == null)
            {
                XmlAttribute subNameAttr = this.settingsXml.CreateAttribute("name");
                subNameAttr.Value = newSubtype;
                
                XmlElement subTypeElem = this.settingsXml.CreateElement("subtype");
                subTypeElem.Attributes.Append(subNameAttr);

                string typeXpath = string.Format("/settings/types/type[@name={0}]", ToXPathLiteral(type));
                XmlNode typeNode = this.settingsXml.SelectSingleNode(typeXpath);
                // Throws if the type element does not exist; this method never creates types.
                typeNode.AppendChild(subTypeElem);
            }
        }

        /// <summary>
        /// Removes only the first subtype with the given name under the given type; nothing happens
        /// when the subtype is absent.
        /// </summary>
        public void RemoveSubType(string type, string subtypeToRemove)
        {
            string typeXpath = string.Format("/settings/types/type[@name={0}]", ToXPathLiteral(type));
            XmlNode typeNode = this.settingsXml.SelectSingleNode(typeXpath);

            foreach (XmlNode child in typeNode.ChildNodes)
            {
                // Matches on the first attribute of each child, so subtype elements are expected
                // to carry name as their first attribute. Breaking after the first match stops
                // iteration once the child list has changed.
                if (child.Attributes[0].Value == subtypeToRemove)
                {
                    typeNode.RemoveChild(child);
                    break;
                }
            }
        }

        /// <summary>
        /// Updates the names and enabled states of the expense type buttons.
        /// </summary>
        public void UpdateCustomButtonsXml(string btn1Name, bool btn1Enabled, string btn2Name, bool btn2Enabled, string btn3Name, bool btn3Enabled,
            string btn4Name, bool btn4Enabled, string btn5Name, bool btn5Enabled, string btn6Name, bool btn6Enabled, string btn7Name, bool btn7Enabled,
            string btn8Name, bool btn8Enabled, string btn9Name, bool btn9Enabled)
        {
            List<string> buttonNames = new List<string>();
            buttonNames.Add(btn1Name);
            buttonNames.Add(btn2Name);
            buttonNames.Add(btn3Name);
            buttonNames.Add(btn4Name);
            buttonNames.Add(btn5Name);
            buttonNames.Add(btn6Name);
            buttonNames.Add(btn7Name);
            buttonNames.Add(btn8Name);
            buttonNames.Add(btn9Name);

            // Every name is compared with all nine, so a duplicate anywhere, including two empty
            // or two null names, rejects the whole update before any button is changed.
            foreach (string name in buttonNames)
            {
                List<string> result = buttonNames.FindAll((n) => n == name);
                if (result.Count > 1)
                {
                    throw new ArgumentException("Two or more buttons have the same name!");
                }
            }
            
            // Buttons are matched by their id attribute 1 to 9, not by name, so renaming a button
            // keeps its place.
            this.UpdateCustomButton(1, btn1Name, btn1Enabled);
            this.UpdateCustomButton(2, btn2Name, btn2Enabled);
            this.UpdateCustomButton(3, btn3Name, btn3Enabled);
            this.UpdateCustomButton(4, btn4Name, btn4Enabled);
            this.UpdateCustomButton(5, btn5Name, btn5Enabled);
            this.UpdateCustomButton(6, btn6Name, btn6Enabled);
            this.UpdateCustomButton(7, btn7Name, btn7Enabled);
            this.UpdateCustomButton(8, btn8Name, btn8Enabled);
            this.UpdateCustomButton(9, btn9Name, btn9Enabled);
        }

        /// <summary>
        /// Gets the base currency.
        /// </summary>
        public Currency BaseCurrency
        {
            get
            {
                return IO.GetBaseCurrency(this.settingsXml);
            }
        }

        public void UpdateBaseCurrency(string name)
        {
            XmlNode currenciesNode = this.settingsXml.SelectSingleNode("/settings/currencies");
            // Only the default attribute changes; the name is not checked against the listed
            // currencies.
            currenciesNode.Attributes["default"].Value = name;
        }

        public List<Currency> Currencies
        {
            get
            {
                return IO.GetCurrencies(this.settingsXml);
            }
        }

        public void AddNewCurrency(string name, double rate)
        {
            string currencyXPath = string.Format("/settings/currencies/currency[@name={0}]", ToXPathLiteral(name));
            XmlNode currency = this.settingsXml.SelectSingleNode(currencyXPath);
            // An existing currency keeps its element and only its rate is replaced.
            if (currency == null)
            {
                XmlAttribute currencyNameAttribute = this.settingsXml.CreateAttribute("name");
                currencyNameAttribute.Value = name;

                XmlAttribute currencyRateAttribute = this.settingsXml.CreateAttribute("rate");
                // Written with the current culture's number format, so the decimal separator in
                // the file follows the machine's locale.
                currencyRateAttribute.Value = rate.ToString();

                XmlElement currencyElement = this.settingsXml.CreateElement("currency");
                currencyElement.Attributes.Append(currencyNameAttribute);
                currencyElement.Attributes.Append(currencyRateAttribute);

                XmlNode currenciesNode = this.settingsXml.SelectSingleNode("/settings/currencies");
                currenciesNode.AppendChild(currencyElement);
            }
            else
            {
                currency.Attributes["rate"].Value = rate.ToString();
            }
        }

        public void RemoveCurrency(string name)
        {
            XmlNode currenciesNode = this.settingsXml.SelectSingleNode("/settings/currencies");

            foreach (XmlNode child in currenciesNode.ChildNodes)
            {
                // Every child of currencies must have a name attribute, or this lookup throws.
                if (child.Attributes["name"].Value == name)
                {
                    currenciesNode.RemoveChild(child);
                    break;
                }
            }
        }

        /// <summary>
        /// Saves all changes to the settings file.
        /// </summary>
        public void SaveChanges()
        {
            // Until this runs, every edit exists only in the in-memory document and is lost if the
            // object is discarded.
            this.settingsXml.Save(Utils.FileSystem.SettingsPath);
        }

        private void UpdateCustomButton(int btnId, string btnName, bool btnEnabled)
        {
            string xPath = string.Format("/settings/types/type[@id='{0}']", btnId);
            XmlNode node = this.settingsXml.SelectSingleNode(xPath);
            // An empty or null name leaves the stored name unchanged; only the enabled state is
            // written.
            if (!string.IsNullOrEmpty(btnName))
            {
                node.Attributes["name"].Value = btnName;
            }

            // Stored as bool.ToString(), so the attribute holds "True" or "False".
            node.Attributes["enabled"].Value = btnEnabled.ToString();
        }

        /// <summary>
        /// Builds a quoted XPath string literal for the given value.
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            // A null value is matched as an empty name rather than failing on Contains.
            if (value == null)
            {
                value = string.Empty;
            }

            // XPath has no escape inside a literal, so the value is wrapped in whichever quote it
            // does not contain.
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }

            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }

            // Value holds both quote kinds: split at each apostrophe and rejoin with concat, e.g.
            // it's "x" becomes concat('it', "'", 's "x"').
            return "concat('" + value.Replace("'", "', \"'\", '") + "')";
        }
    }
}
