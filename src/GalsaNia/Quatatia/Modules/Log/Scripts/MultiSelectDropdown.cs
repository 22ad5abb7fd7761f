using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace GalsaNia.Quatatia.Modules.Log.Scripts
{
    /// <summary>
    /// A list of options of which any number can be selected, each shown as a LogFilter below
    /// this object. New options start selected. Every change of the selection raises
    /// OnValueChanged.
    /// </summary>
    public class MultiSelectDropdown : MonoBehaviour
    {
        public UnityEvent OnValueChanged = new UnityEvent();

        private readonly List<LogFilter> _filters = new List<LogFilter>();
        private List<OptionData> _options = new List<OptionData>();

        public List<OptionData> Options
        {
            get { return _options; }
            set
            {
                _options = value;
                foreach (LogFilter filter in _filters)
                {
                    Destroy(filter.gameObject);
                }

                _filters.Clear();
                foreach (OptionData option in _options)
                {
                    var filter = Prefabs.Build<LogFilter>(transform);
                    filter.Label.text = option.text;
                    filter.Toggle.isOn = true;
                    filter.Toggle.onValueChanged.AddListener(selected => OnValueChanged.Invoke());
                    _filters.Add(filter);
                }
            }
        }

        /// <summary>
        /// The indexes of the selected options, in ascending order.
        /// </summary>
        public List<int> Values
        {
            get { return Enumerable.Range(0, _filters.Count).Where(i => _filters[i].Toggle.isOn).ToList(); }
        }

        public class OptionData
        {
            public OptionData(string text)
            {
                this.text = text;
            }

            public string text { get; private set; }
        }
    }
}
