/*
 * Base for the dialogs: a component carrying the OnDone callback its opener sets.
 */
using System;
using UnityEngine;

public class UIDialog : MonoBehaviour
{
    public Action OnDone;
}
