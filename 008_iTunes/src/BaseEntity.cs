/*
 * Empty abstract base class, marked serializable, that Song derives from.
 */
using System;

[Serializable]
public abstract class BaseEntity
{
}
