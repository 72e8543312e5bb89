using UnityEngine;

public class Dart_Enemy : MonoBehaviour {
}
