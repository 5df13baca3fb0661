/*
 * On each pooled instantiation, schedules DestroyPooledInstance through Invoke with 3 and logs the
 * name.
 */
using DG.Tweening;
using MagmaFlow.Framework;
using UnityEngine;

public class PooledInstanceBehaviour : BaseBehaviour
{
    public override void OnInstantiate()
    {
        base.OnInstantiate();
       
        Invoke(DestroyPooledInstance, 3);
        Debug.Log(name + " has been instantiated!");
    }
}
