// Stand-in for the OpenGL wrapper the program was written against (namespace OpenGL),
// which no package registry serves. It hands every call on to Mesa's libGL.
// Only the functions and constants that the program calls are declared.
using System.Runtime.InteropServices;

namespace OpenGL
{
  public static class GL
  {
    const string Lib = "libGL.so.1";

    public const uint GL_POINTS = 0x0000;
    public const uint GL_LINES = 0x0001;
    public const uint GL_LINE_STRIP = 0x0003;
    public const uint GL_TRIANGLES = 0x0004;
    public const uint GL_QUADS = 0x0007;
    public const uint GL_DEPTH_BUFFER_BIT = 0x00000100;
    public const uint GL_COLOR_BUFFER_BIT = 0x00004000;
    public const uint GL_SRC_ALPHA = 0x0302;
    public const uint GL_ONE_MINUS_SRC_ALPHA = 0x0303;
    public const uint GL_LINE_SMOOTH = 0x0B20;
    public const uint GL_BLEND = 0x0BE2;
    public const uint GL_UNPACK_ALIGNMENT = 0x0CF5;
    public const uint GL_TEXTURE_1D = 0x0DE0;
    public const uint GL_TEXTURE_2D = 0x0DE1;
    public const uint GL_UNSIGNED_BYTE = 0x1401;
    public const uint GL_PROJECTION = 0x1701;
    public const uint GL_RGB = 0x1907;
    public const uint GL_LUMINANCE = 0x1909;
    public const uint GL_NEAREST = 0x2600;
    public const uint GL_LINEAR = 0x2601;
    public const uint GL_TEXTURE_MAG_FILTER = 0x2800;
    public const uint GL_TEXTURE_MIN_FILTER = 0x2801;
    public const uint GL_TEXTURE_WRAP_S = 0x2802;
    public const uint GL_TEXTURE_WRAP_T = 0x2803;
    public const uint GL_REPEAT = 0x2901;
    public const uint GL_CLAMP_TO_EDGE = 0x812F;

    [DllImport(Lib)] public static extern void glBegin(uint mode);
    [DllImport(Lib)] public static extern void glEnd();
    [DllImport(Lib)] public static extern void glVertex2f(float x, float y);
    [DllImport(Lib)] public static extern void glColor3f(float red, float green, float blue);
    [DllImport(Lib)] public static extern void glColor3ub(byte red, byte green, byte blue);
    [DllImport(Lib)] public static extern void glTexCoord1f(float s);
    [DllImport(Lib)] public static extern void glTexCoord2f(float s, float t);
    [DllImport(Lib)] public static extern void glLineWidth(float width);
    [DllImport(Lib)] public static extern void glClear(uint mask);
    [DllImport(Lib)] public static extern void glEnable(uint cap);
    [DllImport(Lib)] public static extern void glDisable(uint cap);
    [DllImport(Lib)] public static extern void glBlendFunc(uint sfactor, uint dfactor);
    [DllImport(Lib)] public static extern void glMatrixMode(uint mode);
    [DllImport(Lib)] public static extern void glLoadIdentity();
    [DllImport(Lib)] public static extern void glOrtho(double left, double right, double bottom, double top, double zNear, double zFar);
    [DllImport(Lib)] public static extern void glTranslatef(float x, float y, float z);
    [DllImport(Lib)] public static extern void glViewport(int x, int y, int width, int height);
    [DllImport(Lib)] public static extern void glFlush();
    [DllImport(Lib)] public static extern void glPixelStorei(uint pname, int param);
    [DllImport(Lib)] public static extern void glTexParameteri(uint target, uint pname, uint param);
    [DllImport(Lib)] public static extern void glTexImage1D(uint target, int level, uint internalFormat, int width, int border, uint format, uint type, byte[] pixels);
    [DllImport(Lib)] public static extern void glTexImage2D(uint target, int level, uint internalFormat, int width, int height, int border, uint format, uint type, byte[] pixels);
  }
}
