/*
 * Serializable data class holding one public integer, Key.
 */
using System;

[Serializable]
public class AISetting
{
    public int Key;
}
