/*
 * The base component for the movers. It holds the onPreTerminal and onTerminal callbacks, the
 * autoDestroy switch and two trigger flags for subclasses.
 */
using UnityEngine;

namespace TALTATOR {
public class Mover : MonoBehaviour {
	public delegate void OnTerminal();

	public OnTerminal onTerminal;
	public OnTerminal onPreTerminal;
	public bool autoDestroy = true;

	protected bool preTerminalTriggered = false;
	protected bool terminalTriggered = false;

}
}
