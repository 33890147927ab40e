/*
 * Builds meshes in code. One method splits an existing mesh so that no triangle shares a vertex.
 * Other methods build flat grids on the XZ plane centred on the origin, either with shared
 * vertices or with six separate vertices per cell. The last builds a flat ring sector around the Y
 * axis. Only vertex positions and triangle indices are filled in, and the sector also recalculates
 * bounds, normals and tangents.
 */
using System;
using UnityEngine;

public static class MeshUtils
{
    //벡터의 값만 추출하여 분리된 삼각형을 만든다.
    public static Mesh DetachMeshPolygons(Mesh src)
    {
        Vector3[] vertices = src.vertices;
        int[] indices = src.triangles;


        // Every index becomes its own vertex, so the index count is also the vertex count being
        // limited.
        if(indices.Length > 65000)
        {
            throw new Exception(string.Format("Too much vertices to create: {0}", indices.Length));
        }
        Vector3[] _vertices = new Vector3[indices.Length];
        int[] _indices = new int[indices.Length];

        for (int i = 0; i < indices.Length; i++)
        {
            // Copying the position for each index gives a quad of 4 vertices and indices
            // 0,1,2,1,3,2 as 6 vertices with indices 0 to 5.
            _vertices[i] = vertices[indices[i]];
            _indices[i] = i;
        }
        return new Mesh
        {
            vertices = _vertices,
            triangles = _indices
        };
    }

    // 스무드
    public static Mesh SquareMeshSmoothed(float size, int division)
    {
        return QuadMeshSmoothed(size, size, division, division);
    }
    public static Mesh QuadMeshSmoothed(float sizeX, float sizeZ, int divisionX, int divisionZ)
    {
        // 이상한 값을 준것
        if(sizeX <= 0f && sizeZ <= 0f  && divisionX <= 0 && divisionZ <= 0)
        {
            throw new Exception();
        }

        // The throw above runs only when all four arguments are zero or negative. A grid needs one
        // more vertex than cells on each axis, so 2 by 2 cells use 3 by 3 = 9 vertices.
        int numX = divisionX + 1;
        int numZ = divisionZ + 1;
        int numVertices = numX * numZ;
        // The count is of triangle indices, not triangles: each cell gives two triangles of three
        // indices.
        int numPolygons = (divisionX) * (divisionZ) * 6; // QUAD * 2 = tri *6 = face *3

        if (numVertices > 65000)
        {
            throw new Exception(string.Format("Too much vertices to create: {0}", numVertices));
        }
        Vector3[] vertices = new Vector3[numVertices];
        int[] indices = new int[numPolygons];

        float stepX = sizeX / divisionX;
        float stepZ = sizeZ / divisionZ;
        // This equals minus half the size, so the grid spans from -sizeX/2 to +sizeX/2; size 2
        // with 1 division gives x of -1 and 1.
        float beginX = -stepX * divisionX / 2f;
        float beginZ = -stepZ * divisionZ / 2f;

        for (int i = 0; i < numX; i++)
        {
            for(int j = 0; j < numZ; j++)
            {
                // Vertices are stored column by column: index i * numZ + j holds column i, row j.
                vertices[i * numZ + j] = new Vector3(beginX + stepX * i, 0f, beginZ + stepZ * j);
                // 끝줄에서는 인덱스를 할당하지 않음
                if (i == 0 || j == 0)
                {
                    continue;
                }
                /// 0 5 (numPolygons = 6)
                ///    2
                /// 0      (numVertices = 4)
                /// 2 3
                /// 
                /// 0 1 2
                /// 1 3 2
                /// (0->2)
                /// (0->3)
                /// (1->2)
                /// (1->3)

                int A = (i - 1) * numZ + (j - 1);
                int B = (i - 1) * numZ + (j - 0);
                int C = (i - 0) * numZ + (j - 1);
                int D = (i - 0) * numZ + (j - 0);
                int polygonIndex = ((i - 1) * divisionZ + (j - 1)) * 6;

                // For a 1 by 1 grid, i=1 and j=1 give A=0, B=1, C=2 and D=3, written at offset 0
                // as triangles (0,1,2) and (1,3,2).
                indices[polygonIndex + 0] = A;
                indices[polygonIndex + 1] = B;
                indices[polygonIndex + 2] = C;

                indices[polygonIndex + 3] = B;
                indices[polygonIndex + 4] = D;
                indices[polygonIndex + 5] = C;
            }
        }

        return new Mesh
        {
            vertices = vertices,
            triangles = indices
        };
    }

    // 분리
    public static Mesh SquareMeshSeparated(float size, int division)
    {
        return QuadMeshSeparated(size, size, division, division);
    }
    public static Mesh QuadMeshSeparated(float sizeX, float sizeZ, int divisionX, int divisionZ)
    {
        // 이상한 값을 준것
        if (sizeX <= 0f && sizeZ <= 0f && divisionX <= 0 && divisionZ <= 0)
        {
            throw new Exception();
        }

        // No vertex is shared here, so the vertex count equals this index count and that is the
        // value checked against 65000.
        int numPolygons = (divisionX) * (divisionZ) * 6; // QUAD * 2 = tri *6 = face *3

        if (numPolygons > 65000)
        {
            throw new Exception(string.Format("Too much vertices to create: {0}", numPolygons));
        }
        Vector3[] vertices = new Vector3[numPolygons];
        int[] indices = new int[numPolygons];

        float stepX = sizeX / divisionX;
        float stepZ = sizeZ / divisionZ;
        float beginX = -stepX * divisionX / 2f;
        float beginZ = -stepZ * divisionZ / 2f;

        // 0 1 2
        // 1 3 2
        // (0->2)
        // (0->3)
        // (1->2)
        // (1->3)

        int count = 0;
        for (int i = 0; i < divisionX; i++)
        {
            for (int j = 0; j < divisionZ; j++)
            {
                // off_0 to off_3 are the cell's corners: off_1 is one step further along Z, off_2
                // one step along X, and off_3 is both.
                Vector3 off_0 = new Vector3(beginX + stepX * (i + 0), 0f, beginZ + stepZ * (j + 0));
                Vector3 off_1 = new Vector3(beginX + stepX * (i + 0), 0f, beginZ + stepZ * (j + 1));
                Vector3 off_2 = new Vector3(beginX + stepX * (i + 1), 0f, beginZ + stepZ * (j + 0));
                Vector3 off_3 = new Vector3(beginX + stepX * (i + 1), 0f, beginZ + stepZ * (j + 1));

                // The corner order matches A, B, C and then B, D, C in the shared-vertex grid, so
                // both grids have the same winding. Each cell's vertices and indices sit at the
                // same six slots, so index n always points to vertex n.
                vertices[count + 0] = off_0;
                indices[count + 0] = count + 0;
                vertices[count + 1] = off_1;
                indices[count + 1] = count + 1;
                vertices[count + 2] = off_2;
                indices[count + 2] = count + 2;

                vertices[count + 3] = off_1;
                indices[count + 3] = count + 3;
                vertices[count + 4] = off_3;
                indices[count + 4] = count + 4;
                vertices[count + 5] = off_2;
                indices[count + 5] = count + 5;

                count += 6;
            }
        }

        return new Mesh
        {
            vertices = vertices,
            triangles = indices
        }; ;
    }

    // 부채꼴
    public static Mesh CircleSectorMesh(int nearRaduis, int farRadius, int angle, int splitAngle)
    {
        // Angle of 90 with split 40 gives ceil(2.25) = 3 segments and 4 edge lines.
        int division = Mathf.CeilToInt(1f * angle / splitAngle); // 나누는 수
        int numX = division + 1; // 점의 수
        int numPolygons = division * 6; // 실제 폴리곤 삼각형의 수


        Vector3[] vertices = new Vector3[numX * 2];
        int[] indices = new int[numPolygons];

        // Vertex 2i is the near point and 2i+1 the far point on line i. Each segment joins lines
        // i-1 and i as triangles (near, far, next far) and (near, next far, next near).
        for (int i = 0; i < numX; i++)
        {
            // The value goes to Quaternion.Euler, which takes degrees. Min keeps the last line at
            // the sector's edge: for 90 by 40 the lines fall at -45, -5, 35 and 45, not 75.
            var radian = Mathf.Min((-angle / 2f + splitAngle * i), angle / 2f); // 각도
            Vector3 offset = Quaternion.Euler(0f, radian, 0f) * Vector3.forward;
            vertices[2 * i + 0] = offset * nearRaduis;
            vertices[2 * i + 1] = offset * farRadius;

            // 첫 줄에서는 폴리곤 만들면 안됨
            if(i == 0)
            {
                continue;
            }
            // 폴리곤 만들기
            indices[(i - 1) * 6 + 0] = 2 * (i - 1) + 0;
            indices[(i - 1) * 6 + 1] = 2 * (i - 1) + 1;
            indices[(i - 1) * 6 + 2] = 2 * (i - 0) + 1;

            indices[(i - 1) * 6 + 3] = 2 * (i - 1) + 0;
            indices[(i - 1) * 6 + 4] = 2 * (i - 0) + 1;
            indices[(i - 1) * 6 + 5] = 2 * (i - 0) + 0;
        }

        Mesh mesh = new Mesh();
        mesh.vertices = vertices;
        mesh.triangles = indices;
        // Bounds are recalculated so the mesh's bounding box matches the vertices just assigned.
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();
        mesh.RecalculateTangents();

        return mesh;
    }
}
