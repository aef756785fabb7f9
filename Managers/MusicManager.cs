using UnityEngine;

namespace Managers
{
    /// <summary>
    /// Plays the music on its object from the start of the game until TurnOff.
    /// </summary>
    public class MusicManager : MonoBehaviour
    {
        public static MusicManager Instance { get; private set; }

        public void Awake()
        {
            Instance = this;
        }

        public void Start()
        {
            GetComponent<AudioSource>().Play();
        }

        public void TurnOff()
        {
            GetComponent<AudioSource>().Stop();
        }
    }
}
