using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace GalsaNia.Scripts.Components
{
    /// <summary>
    /// Lets the player choose an amount between a minimum and MaxAmount, shown in AmountText.
    /// The player's choice (SetAmount) raises OnValueChanged; setting the amount or the maximum
    /// from code does not.
    /// </summary>
    public class AmountPager : MonoBehaviour
    {
        public Text AmountText;
        public UnityEvent OnValueChanged = new UnityEvent();

        private int _minAmount;
        private int _maxAmount;
        private int _currentAmount;

        /// <summary>
        /// Kept between the minimum and MaxAmount.
        /// </summary>
        public int CurrentAmount
        {
            get { return _currentAmount; }
            set
            {
                _currentAmount = Mathf.Clamp(value, _minAmount, _maxAmount);
                AmountText.text = _currentAmount.ToString();
            }
        }

        /// <summary>
        /// A lower maximum lowers the current amount with it.
        /// </summary>
        public int MaxAmount
        {
            get { return _maxAmount; }
            set
            {
                _maxAmount = value;
                CurrentAmount = _currentAmount;
            }
        }

        public void Init(int minAmount, int maxAmount, int currentAmount)
        {
            _minAmount = minAmount;
            _maxAmount = maxAmount;
            CurrentAmount = currentAmount;
        }

        /// <summary>
        /// The player chooses amount; a change raises OnValueChanged.
        /// </summary>
        public void SetAmount(int amount)
        {
            int previous = _currentAmount;
            CurrentAmount = amount;
            if (_currentAmount != previous)
            {
                OnValueChanged.Invoke();
            }
        }
    }
}
