/*
 * Supplies the character pools, 26 lowercase letters and 10 digits, from which Door and Key draw
 * random pins and key ids.
 */
using TMPro;
using UnityEngine;

public class Symbols
{
    public char[] alfabet { get; private set; } =
    {
        'q', 'w', 'e', 'r', 't', 'y', 'u', 'i', 'o', 'p',
        'a', 's', 'd', 'f', 'g', 'h', 'j', 'k', 'l', 'z', 'x', 'c', 'v', 'b', 'n', 'm'
    };

    public char[] numbers { get; private set; } =
    {
        '1', '2', '3', '4', '5', '6', '7', '8', '9', '0'
    };
}
