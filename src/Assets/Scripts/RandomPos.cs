using UnityEngine;

public class RandomPos : MonoBehaviour
{

    public Transform[] spawns;
    // Start is called before the first frame update

    void Start()
    {
        float randomchiche = Random.Range(1f, 100f);

        for (int i = 1; i <= spawns.Length; i++){
            if (randomchiche < i*(100f/spawns.Length)){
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
