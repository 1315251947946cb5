/*
 * Hands out unsigned keys starting at 1. Keys in a first-in-first-out reuse pool, filled by
 * Reserve and Free, are handed out before the counter moves past the highest key issued.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Util
{
    public class CKeyGenerator
    {
        uint m_Size;
        List<uint> m_ReusePool = new List<uint>();

        public CKeyGenerator(uint Size)
        {
            Reserve(Size);
        }

        public void Reserve( uint Size)
        {
            while ( Size-- > 0 )
            {
                // Reserve(3) on a new generator queues 1, 2 and 3 and leaves m_Size at 3, so the
                // next key after the pool is empty is 4.
                m_ReusePool.Add(++m_Size);
            }
        }

        public void Clear()
        {
            m_Size = 0;
            m_ReusePool.Clear();
        }

        public uint Alloc()
        {
            if( m_ReusePool.Count > 0 )
            {
                var Key = m_ReusePool[0];
                m_ReusePool.RemoveAt(0);
                return Key;
            }
            return ++m_Size;
        }

        public void Free(uint Key)
        {
            m_ReusePool.Add(Key);
        }
    }
}
