// Stand-in for Neon.ModelGen: the attributes the generated service clients carry.

using System;

namespace Neon.ModelGen
{
    /// <summary>
    /// How a service method parameter is sent.
    /// </summary>
    public enum PassAs
    {
        Query,
        Route,
        Body,
        Argument,
        Segment,
        Arg,
        UriSegment
    }

    /// <summary>
    /// Marks a generated service client and its route prefix.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class GeneratedClientAttribute : Attribute
    {
        public GeneratedClientAttribute(string routePrefix = null)
        {
            this.RoutePrefix = routePrefix;
        }

        public string RoutePrefix { get; }
    }

    /// <summary>
    /// Describes a generated service method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class GeneratedMethodAttribute : Attribute
    {
        public string DefinedAs { get; set; }

        public Type Returns { get; set; }

        public string RouteTemplate { get; set; }

        public string HttpMethod { get; set; }
    }

    /// <summary>
    /// Describes how a generated service method parameter is sent.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class GeneratedParamAttribute : Attribute
    {
        public GeneratedParamAttribute()
        {
        }

        public GeneratedParamAttribute(PassAs passAs)
        {
            this.PassAs = passAs;
        }

        public PassAs PassAs { get; set; }

        public string Name { get; set; }
    }
}
