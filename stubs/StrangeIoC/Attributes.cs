// Stands in for StrangeIoC's injection attributes (global namespace in this fork): [Inject], [Inject(name)] on
// public settable properties, [PostConstruct] on a method run right after injection.
using System;

[AttributeUsage(AttributeTargets.Property, Inherited = true)]
public class InjectAttribute : Attribute
{
    public InjectAttribute()
    {
    }

    public InjectAttribute(object name)
    {
        Name = name;
    }

    public object Name { get; private set; }
}

[AttributeUsage(AttributeTargets.Method, Inherited = true)]
public class PostConstructAttribute : Attribute
{
}
