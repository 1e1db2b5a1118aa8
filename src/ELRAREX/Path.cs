/*
 * Gathers every Pathway on this object and its children once in Awake and exposes them, in
 * hierarchy order, through PathwayList.
 */
using UnityEngine;

namespace ELRAREX
{
    public class Path : MonoBehaviour
    {
        Pathway[] pathwayList;
    
        public Pathway[] PathwayList
        {
            get
            {
                return pathwayList;
            }
        }
    
        void Awake ()
        {
            pathwayList = GetComponentsInChildren<Pathway>();
        }
    }
}
