using System;
using GalsaNia.Core.Messages;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Triggers
{
    /// <summary>
    /// A condition of a task: how far the user has come, and how the task shows itself.
    /// </summary>
    [Serializable]
    public abstract class VOTaskCondition
    {
        [NonSerialized]
        protected IMessageBus _bus;

        public int Progress { get; protected set; }

        /// <summary>
        /// Works out the progress so far and starts following it.
        /// </summary>
        public void Start(IMessageBus bus)
        {
            _bus = bus;
            RefreshProgress();
            Init();
        }

        public void RefreshProgress()
        {
            Progress = CalcProgress();
        }

        protected abstract int CalcProgress();

        protected virtual void Init()
        {
        }

        /// <summary>
        /// Takes a subscription the condition follows. The bus keeps it: a task is followed for as
        /// long as the game runs.
        /// </summary>
        protected void Subscribe(IDisposable subscription)
        {
        }

        public abstract string GetTaskText();

        public abstract Sprite GetIcon();

        public abstract Sprite GetAdditionalIcon();

        public abstract string GetAdditionalIconText();

        public abstract string GetTooltip();

        public abstract void OnClick();
    }
}
