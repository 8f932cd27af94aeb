/*
 * Pool option that reports an implementation Type on request.
 */
using System;

namespace BelmeZa
{
    public interface IPoolOption
    {
        Type GetImplementationType();
    }
}
