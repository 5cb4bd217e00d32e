// Stand-in for uScript: the node base class uScriptLogic and the node description attributes.
using System;

public class uScriptLogic { }

[AttributeUsage(AttributeTargets.Class)]
public abstract class uScriptNodeAttribute : Attribute
{
    public readonly string[] Text;
    protected uScriptNodeAttribute(params string[] text) { Text = text; }
}

public class NodeCopyright(string copyright) : uScriptNodeAttribute(copyright);
public class NodeHelp(string helpUrl) : uScriptNodeAttribute(helpUrl);
public class NodePath(string path) : uScriptNodeAttribute(path);
public class NodeDescription(string description) : uScriptNodeAttribute(description);
public class NodeToolTip(string toolTip) : uScriptNodeAttribute(toolTip);
public class NodeAuthor(string author, string authorUrl) : uScriptNodeAttribute(author, authorUrl);
public class FriendlyNameAttribute(string name) : uScriptNodeAttribute(name);
