using System;
using System.Collections.Generic;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using UnityEngine;

/// <summary>
/// A behaviour of the user interface. Whoever shows it (the window or popup manager, a list, the
/// start) calls Activate: the services are fetched, OnAwake runs the first time, then Init and
/// LateInit. Deactivate runs DeInit, which ends the subscriptions made for cleanup.
/// </summary>
public class ViewModelBehavior : MonoBehaviour
{
    protected IServiceLocator _serviceLocator;
    protected IMessageBus _bus;

    private readonly List<IDisposable> _subscriptions = new List<IDisposable>();
    private bool _awake;

    public void Activate()
    {
        registerServices();
        if (!_awake)
        {
            _awake = true;
            OnAwake();
        }

        Init();
        LateInit();
    }

    public void Deactivate()
    {
        DeInit();
    }

    public virtual void OnAwake()
    {
    }

    protected virtual void registerServices()
    {
        _serviceLocator = ServiceLocator.Instance;
        _bus = _serviceLocator.GetService<IMessageBus>();
    }

    protected virtual void Init()
    {
    }

    protected virtual void LateInit()
    {
    }

    protected virtual void DeInit()
    {
        foreach (IDisposable subscription in _subscriptions)
        {
            subscription.Dispose();
        }

        _subscriptions.Clear();
    }

    protected void AddSubscribtionForCleanup(IDisposable subscription)
    {
        _subscriptions.Add(subscription);
    }
}
