/*
 * Wraps one System.Random per instance to supply integers, doubles and an in-place shuffle.
 */
using System;

namespace EvlaZo.Common
{
    public class RandomHelper
    {
        Random _random;
        public RandomHelper()
        { 
            _random = new Random();
        }

        public int GetRandomInt(int minNum, int maxNum)
        {
            // maxNum is exclusive, so GetRandomInt(0, 3) yields 0, 1 or 2.
            return _random.Next(minNum, maxNum);
        }

        public double GetRandomDouble()
        {
            return _random.NextDouble();
        }

        /// <summary>
        /// 执行随机的乱序
        /// </summary>
        public void GetRandomArray<T>(T[] arr)
        {
            int len = arr.Length;
            // Performs arr.Length swaps of two random positions, which may coincide. An empty
            // array is left untouched.
            for (int i = 0; i < len; i++)
            {
                int index1 = this.GetRandomInt(0, arr.Length);
                int index2 = this.GetRandomInt(0, arr.Length);
                T tempStr = arr[index1];
                arr[index1] = arr[index2];
                arr[index2] = tempStr;
            }
        }
    }
}
