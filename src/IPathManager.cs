/*
 * Contract for resolving a path from text and reporting page errors.
 */
using System;

namespace torderex.edu.lb
{
    public interface IPathManager
    {
        string getpath(string text);
        void reportError( Exception ex,string page);
    }
}
