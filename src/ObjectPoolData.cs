/*
 * Contract that makes implementers supply argument-free OnActive and OnDeactivate hooks.
 */
using UnityEngine;

public interface ObjectPoolData
{
    void OnActive();
    void OnDeactivate();
}
