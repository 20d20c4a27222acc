/*
 * Plain serializable data records with public fields and no behavior: an account wraps one user,
 * content carries a list of ex_type entries, and module points to its courseware both by code and
 * by id. Dates stay as raw, unparsed strings.
 */
using System;

[Serializable]
public struct account
{
    public user user;
}

[Serializable]
public struct content
{
    public Int32 id;
    public string name;
    public Int32 user_id;
    public string module_code;
    public string create_date;
    public string update_date;
    /// <summary>
    /// Content is copied by value, but this list is a reference, so copies share one list; it is
    /// null until assigned.
    /// </summary>
    public System.Collections.Generic.List<ex_type> ex_type;
}
[Serializable]
public struct courseware
{
    public Int32 id;
    public string code;
    public Int32 index;
    public string name;
    public Int32 course_id;
    public string description;
    public float price;
    public string create_date;
    public string update_date;
}

[Serializable]
public struct ex_type
{
    public Int32 id;
    public Int32 ex_id;
    public string type_ex;
    public Int32 num_quiz;
    public string create_date;
    public string update_date;
}

[Serializable]
public struct module
{
    public Int32 id;
    public string courseware_code;
    public Int32 courseware_id;
    public string code;
    public Int32 index;
    public string name;
    public string description;
    public float price;
    public Int32 is_theory;
    public Int32 is_practical;
    public string create_date;
    public string update_date;
}

[Serializable]
public struct user
{
    public Int32 id;
    public string prefix;
    public string name;
    public string lastname;
    public string email;
    public string password;
}
