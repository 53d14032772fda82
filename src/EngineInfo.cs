/*
 * Keeps an engine's name, author, path, encoding and a keyed list of option values, in a shape the
 * XmlSerializer attributes map to XML elements. Options are found by a linear search on key.
 * SetOption adds or overwrites, while SetValue only overwrites an existing entry whose stored
 * value has the same runtime type. The MultiPV and OwnBook helpers try the plain key before the
 * USI_ prefixed one and fall back to 0 or false. The USIOption classes carry an option's type and
 * default, plus a spin range or a list of combo choices.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;


namespace ShogiGUI
{
    public class EngineOption
    {

        public string Key;
        [XmlElement("value")]
        public object Value;


        public EngineOption(string key, object val)
        {
            this.Key = key;
            this.Value = val;
        }

        /// <summary>
        /// The copy gets its own EngineOption but shares the same Value object reference as the
        /// source.
        /// </summary>
        public EngineOption(EngineOption opt)
        {
            this.Key = opt.Key;
            this.Value = opt.Value;
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor; key and value start as empty strings
        /// rather than null.
        /// </summary>
        public EngineOption()
        {
            this.Key = String.Empty;
            this.Value = String.Empty;
        }
    }

    public class EngineInfo
    {

        public EngineEncording Encording;


        public String Name = String.Empty;
        public String Author = String.Empty;
        public String Path = String.Empty;


        [XmlArray("optionList")]
        [XmlArrayItem("option")]
        public List<EngineOption> OptionList = new List<EngineOption>();


        public EngineInfo() { }

        public EngineInfo(EngineInfo info)
        {
            // Throws if the source's Name, Author or Path is null; the option list is rebuilt
            // entry by entry so later SetOption/SetValue calls on either instance leave the
            // other's entries untouched.
            this.Name = (String)info.Name.Clone();
            this.Author = (String)info.Author.Clone();
            this.Path = (String)info.Path.Clone();
            this.Encording = info.Encording;
            foreach(EngineOption opt in info.OptionList){
                this.OptionList.Add(new EngineOption(opt));
            }
        }

        public EngineOption GetOption(String key)
        {
            // Returns the first entry whose key matches exactly, or null; if duplicate keys exist,
            // later ones are never seen.
            return this.OptionList.Find((EngineOption en_opt) => { return (en_opt.Key == key); });
        }

        public void SetOption(string key, object value)
        {

            EngineOption opt = this.GetOption(key);
            if (opt == null)
            {
                this.OptionList.Add(new EngineOption(key, value));
                return;
            }

            opt.Value = value;

        }



        /// <summary>
        /// Unlike SetOption, this never adds a key, and it ignores a change of type: with a stored
        /// int 5, passing the string "5" does nothing. A null value or a null stored value throws
        /// on GetType.
        /// </summary>
        public void SetValue(string key, object value)
        {
            EngineOption opt = this.GetOption(key);

            if (opt == null) return;
            if (opt.Value.GetType() != value.GetType()) return;

            opt.Value = value;
        }


        public bool HasMultiPV()
        {
            if (this.GetOption("MultiPV") != null) return true;
            if (this.GetOption("USI_MultiPV") != null) return true;
            return false;
        }

        public int GetMultiPV()
        {
            int ret = 0;
            EngineOption opt = this.GetOption("MultiPV");
            // When both keys exist, MultiPV wins over USI_MultiPV.
            if (opt == null) opt = this.GetOption("USI_MultiPV");
            if (opt != null)
            {
                try
                {
                    // Unboxing succeeds only for a boxed int; a stored long 3 or string "3"
                    // throws, is swallowed, and 0 is returned.
                    ret = (int)opt.Value;
                }
                catch { }
            }
            return ret;
        }

        public bool HasOwnBook()
        {
            if (this.GetOption("OwnBook") != null) return true;
            if (this.GetOption("USI_OwnBook") != null) return true;
            return false;
        }

        public bool GetOwnBook()
        {
            bool ret = false;
            EngineOption opt = this.GetOption("OwnBook");
            if (opt == null) opt = this.GetOption("USI_OwnBook");
            if (opt != null)
            {
                try
                {
                    // Only a boxed bool unboxes; anything else leaves the result false.
                    ret = (bool)opt.Value;
                }
                catch { }
            }
            return ret;
        }

    }


    public class USIOption
    {
        public USIOptionType Type;
        public object DefaultValue;


        public USIOption(USIOptionType type, object defaultValue)
        {
            this.Type = type;
            this.DefaultValue = defaultValue;
        }
    }

    public class USIOptionSpin : USIOption
    {
        public int Min;
        public int Max;

        /// <summary>
        /// The int default is boxed into DefaultValue, so readers must cast it back to int.
        /// </summary>
        public USIOptionSpin(USIOptionType type, int defaultValue, int min, int max)
            : base(type, defaultValue)
        {
            this.Min = min;
            this.Max = max;
        }

    }


    public class USIOptionCombo : USIOption
    {
        public List<string> StringList;

        /// <summary>
        /// The list is stored by reference, not copied.
        /// </summary>
        public USIOptionCombo(USIOptionType type, string defaultValue, List<string> stringList)
            : base(type, defaultValue)
        {
            StringList = stringList;
        }

    }






}
