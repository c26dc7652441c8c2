/*
 * Carries a notification made of a name, an optional body object and an optional type string, each
 * readable and writable through a property. The shorter constructors chain to the three-argument
 * one with nulls. SetDefault nulls all three, name included, so a reused message needs a new name;
 * ToString prints the word null for a missing body or type.
 */
using System;

public class  Message
{
    private string m_name;
    private string m_type;
    private object m_body;

    public Message(string name) : this(name, null, null)
    {  }

    public Message(string name, object body): this(name, body, null)
    {  }

    public Message(string name, object body, string type)
    {
        m_name = name;
        m_body = body;
        m_type = type;
    }    

    public void SetDefault()
    {
        m_name = null;
        m_body = null;
        m_type = null;
    }

    public override string ToString()
    {
        string msg = "Notification Name: " + Name;
        msg += "\nBody:" + ((Body == null) ? "null" : Body.ToString());
        msg += "\nType:" + ((Type == null) ? "null" : Type);
        return msg;
    }

    public string Name
    {
        get
        {
            return m_name;
        }
        set
        {
            m_name = value;
        }
    }

    public object Body
    {
        get
        {
            return m_body;
        }
        set
        {
            m_body = value;
        }
    }

    public string Type
    {
        get
        {
            return m_type;
        }
        set
        {
            m_type = value;
        }
    }
}
