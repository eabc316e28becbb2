/*
 * A pickup key whose id is type_key followed by eight random letters or digits; for example, 'y'
 * plus eight characters makes a nine-character id.
 */
using UnityEngine;

public class Key : Interactable
{
    public char type_key;
    string id_key;

    Symbols symbols;

    void Awake()
    {
        symbols = new Symbols();
        // The first character decides which PlayerInteract list takes the key and which doors
        // accept it.
        id_key = type_key.ToString();
        for (int i = 0; i < 8; i++)
        {
            if (Random.Range(0f, 100f) < 50f)
                id_key += symbols.alfabet[Random.Range(0, symbols.alfabet.Length - 1)].ToString();
            else
                id_key += symbols.numbers[Random.Range(0, symbols.numbers.Length - 1)].ToString();
        }

    }

    protected override void Interact()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerInteract>().TakeKey(id_key);
        gameObject.layer = 0;
        AudioManager.instance.SFXPlay("KeyTaken");
        // The object is removed after 0.1 s.
        Destroy(gameObject, 0.1f);
    }
}
