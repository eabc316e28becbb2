using UnityEngine;

public class RandomPos : MonoBehaviour
{

    public Transform[] spawns;
    // Start is called before the first frame update

    void Start()
    {
        float randomChoice = Random.Range(1f, 100f);

        for (int i = 1; i <= spawns.Length; i++){
            // Each spawn gets an equal slice of the roll; with four spawns the cut-offs are 25,
            // 50, 75 and 100.
            if (randomChoice < i*(100f/spawns.Length)){
            transform.SetParent(spawns[i-1]);
            transform.position = spawns[i-1].position;
            return;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
