/*
 * Kinds of authentication context an application can use.
 */
using System;

[Serializable]
public enum enCAuthenticationContextType
{
    ActiveDirectory = 2,
    Machine = 4,
    Assertion = 6
}
