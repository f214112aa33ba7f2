/*
 * Asset listing suspects, each pairing a string ID with a SuspectSO asset, created through the
 * Game/Registry asset menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "NewRegistry", menuName = "Game/Registry")]
public class RegistrySO : ScriptableObject
{
    [SerializeField] private List<RegistrySuspectSO> registrySuspects;
}

[Serializable]
public class RegistrySuspectSO
{
    public string ID;
    public SuspectSO SuspectSO;
}
