/*
 * Abstract base over StateMachineBehaviour, adding no members of its own.
 */
using UnityEngine;

namespace AdvancedInspector {
  public abstract class AIStateMachineBehaviour : StateMachineBehaviour {
  }
}
