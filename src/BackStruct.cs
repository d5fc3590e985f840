/*
 * Bundles an Action callback with a listener GameObject as one value.
 */
using System;
using UnityEngine;

public struct BackStruct
{
    public Action act;

    public GameObject listener;
}
