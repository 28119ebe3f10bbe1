/*
 * Logs the first string given to SayHi to the Unity console and holds one assignable GameObject
 * reference.
 */
using UnityEngine;

public class DialogueEventDisplay : MonoBehaviour
{
    public GameObject ImportExample;
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void SayHi(string word, string workd2)
    {
        Debug.Log(word); 
    }
}
