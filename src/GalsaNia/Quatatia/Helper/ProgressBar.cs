/*
 * Keeps a bar and its label in step with the amounts and custom text. Each property setter stores
 * its value and redraws both at once, so setting several properties redraws once per property.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// Fills its bar with the share of CurrentAmount between MinAmount and MaxAmount. Its label
    /// shows CustomText while ShowCustomText is set, else current and maximum, e.g. "400 / 1.000".
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        /// <summary>
        /// Both must be assigned before any property is set, because each setter writes to them.
        /// </summary>
        public Image Fill;
        public Text Label;

        private float _minAmount;
        private float _maxAmount;
        private float _currentAmount;
        private bool _showCustomText;
        private string _customText;

        public float MinAmount
        {
            get { return _minAmount; }
            set
            {
                _minAmount = value;
                Refresh();
            }
        }

        public float MaxAmount
        {
            get { return _maxAmount; }
            set
            {
                _maxAmount = value;
                Refresh();
            }
        }

        public float CurrentAmount
        {
            get { return _currentAmount; }
            set
            {
                _currentAmount = value;
                Refresh();
            }
        }

        public bool ShowCustomText
        {
            get { return _showCustomText; }
            set
            {
                _showCustomText = value;
                Refresh();
            }
        }

        public string CustomText
        {
            get { return _customText; }
            set
            {
                _customText = value;
                Refresh();
            }
        }

        private void Refresh()
        {
            float range = _maxAmount - _minAmount;
            // E.g. min 100, max 500 and current 300 give (300 - 100) / 400 = 0.5; equal min and
            // max give an empty bar instead of a division by zero.
            Fill.fillAmount = range == 0f ? 0f : (_currentAmount - _minAmount) / range;
            // The minimum is never shown, and a null CustomText leaves the label empty.
            Label.text = _showCustomText ? _customText ?? string.Empty : StringUtils.FormatNumber(_currentAmount) + " / " + StringUtils.FormatNumber(_maxAmount);
        }
    }
}
