/*
 * Keeps this GameObject alive across scene loads by marking it during Awake.
 */
using UnityEngine;

public class CalbeviaContainer : MonoBehaviour {
   private void Awake() {
      DontDestroyOnLoad(gameObject);
   }
}
