/*
 * Contract for pushing one list, or an array of lists, into an object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SpringGUI
{
    public interface IInject
    {
        void Inject<T>(IList<T> data);
        void Inject<T>(IList<T>[] datas);
    }
}
