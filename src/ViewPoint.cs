/*
 * Plain data pairing a 2D map position with a text message.
 */
using System;
using UnityEngine;

public class ViewPoint
{
    public Vector2 Position;
    public String Message;
}
