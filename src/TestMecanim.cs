/*
 * Plays Animator state hash 0 on every frame that the A key is held, using the Animator on the
 * same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestMecanim : MonoBehaviour
{
    [SerializeField] private Animator mecanim;
    
    // Use this for initialization
    void Start()
    {
        // Replaces whatever Animator was assigned in the inspector with the one on this
        // GameObject.
        mecanim = GetComponent<Animator>();
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.A))
        {
            PlayAttackClip(0);
        }
    }

    public void PlayAttackClip(int hashID)
    {

        mecanim.Play(hashID);
    }
}
