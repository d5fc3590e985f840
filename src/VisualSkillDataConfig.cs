/*
 * Serializable pair of a string key and a string value.
 */
using System;

[Serializable]
public struct VisualSkillDataConfig
{
    public string key;

    public string value;
}
