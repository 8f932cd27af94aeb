using System;

namespace BelmeZa
{
    /// <summary>
    /// Marks a class as one of the project's managers.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AllalorManagerAttribute : Attribute
    {
    }
}
