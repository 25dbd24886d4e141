/*
 * Makes rolling waves by moving the vertices of this object's mesh along local y every frame.
 * Awake caches the mesh and one zero offset per vertex. Update gives each moving vertex a vertical
 * offset computed from its index and a phase, and shifts the vertex only by the change since the
 * previous frame, so the offset never accumulates. The edited vertices are then written back, the
 * bounds are recomputed, and the phase advances.
 */
using UnityEngine;

namespace graphics
{
    public class TI_Waves : MonoBehaviour
    {
        public float WavesHeight = 0.2f;
        public float Speed = 0.05f;
        public float Force = 0.1f;
        
        private float _buf;
        private float _phase;
        private int _meshCounter;
        /// <summary>
        /// Holds the offset applied to each vertex on the previous frame, indexed like the mesh
        /// vertices.
        /// </summary>
        private Vector3[] _lastDy;
        private Mesh _mesh;

        private void Awake()
        {
            _buf = 0;
            _phase = 0;
            _meshCounter = 0;
            var i = 0;

            _mesh = GetComponent<MeshFilter>().mesh;
            _lastDy = new Vector3[_mesh.vertices.Length];

            for (; i < _mesh.vertices.Length; i++)
            {
                _lastDy[i] = new Vector3();
            }
        }

        private void Update()
        {
            var vertices = _mesh.vertices;
            var dy = new Vector3(0, 0, 0);

            while (_meshCounter < vertices.Length)
            {
                _buf = _meshCounter;

                // Vertices are held still when their index is a multiple of 11 or when 120 minus
                // the index is. Index 22 stays, index 21 stays because 99 is a multiple of 11, and
                // index 15 moves.
                if ((_meshCounter % 11 != 0) && ((120 - _meshCounter) % 11 != 0))
                {
                    if (_meshCounter > 10 && _meshCounter < 110)
                    {
                        // The vertical offset is sin(t)·WavesHeight·cos(t·Force), with t =
                        // deltaTime + index + phase. At index 15 with phase 0 this is about
                        // 0.650·0.2·0.0707 ≈ 0.0092.
                        dy = new Vector3(
                            0,
                            Mathf.Sin(Time.deltaTime + _buf + _phase) * WavesHeight *
                            Mathf.Cos((Time.deltaTime + _buf + _phase) * Force)
                        );
                        // Subtracting last frame's offset keeps the vertex at its base position
                        // plus the current dy.
                        vertices[_meshCounter] += (dy - _lastDy[_meshCounter]);
                    }
                    else
                    {
                        dy = new Vector3(0, 0);
                        vertices[_meshCounter] += dy;
                    }
                }
                else 
                {
                    dy = new Vector3(0, 0);
                    vertices[_meshCounter] += dy;
                }

                _lastDy[_meshCounter] = dy;
                _meshCounter++;
            }
            
            // Changes to the local array reach the mesh only through this assignment. Recomputing
            // the bounds afterwards keeps them around the moved vertices.
            _mesh.vertices = vertices;
            _mesh.RecalculateBounds();
            _meshCounter = 0;
            // The phase advances by Speed once per frame, not per second, so the wave speed
            // follows the frame rate.
            _phase += Speed;
        }
    }
}
