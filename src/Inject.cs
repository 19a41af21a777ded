/*
 * Marker attribute for classes; repeatable and not inherited by subclasses.
 */
using System;

[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
public class Inject : Attribute{

}
