/*
 * Holds one Escalator, created along with the component, in a public field.
 */
using UnityEngine;

public class EscalatorManager : MonoBehaviour
{
    public Escalator esc = new Escalator();
}
