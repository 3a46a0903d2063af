/*
 * Marker attribute whose constructor takes a Type and keeps nothing.
 */
using System;

public class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type t)
    {

    }
}
