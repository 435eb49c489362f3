/*
 * Holds tunable numbers for boss skills: a list of named skills, each with named parameters. A
 * parameter's effective value is interpolated between StartValue and EndValue using the static
 * StageNumber. Both indexers use Single, which throws when a name matches no entry or more than
 * one.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class SkillsSettings : MonoBehaviour
{
    public static int StageNumber;

    public List<SkillParameters> Skills = new List<SkillParameters>();

    public SkillParameters this[string skillName]
    {
        get
        {
            return Skills.Single(s => s.Name == skillName);
        }
    }
}

[Serializable]
public class SkillParameters
{
    public string Name;
    public List<Parameter> Parameters = new List<Parameter>();

    public Parameter this[string parameterName]
    {
        get
        {
            return Parameters.Single(s => s.Name == parameterName);
        }
    }
}

[Serializable]
public class Parameter
{
    public string Name;
    public float StartValue;
    public float EndValue;

    [HideInInspector]
    public float CurrentValue
    {
        get
        {
            // Linear over eight stages: StageNumber 1 gives StartValue and 8 gives EndValue. For
            // example, with Start 2, End 9 and stage 4: 2 + 7·3/7 = 5. Outside 1..8 the formula
            // extrapolates.
            return StartValue + ((EndValue - StartValue) * (SkillsSettings.StageNumber - 1)) / 7f;
        }
    }
}
