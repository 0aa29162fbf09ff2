/*
 * 代替部品（スタブ）：EVC.dll の代わりです（libEVC.so としてビルドし、EspVerCheck.exe の横に置きます）。
 * 本来は本体プログラムの ESWX.DLL からDB名とパスワードを読み出します。この代替では、渡されたパスの
 * ファイル（代替の ESWX.DLL）の1行目をDB名、2行目をパスワードとして、呼出し元のバッファに size 以内で書き込みます。
 */
#include <stdio.h>
#include <string.h>

static int read_line(const char *path, int line_no, char *buf, unsigned int size)
{
	char file[4096];
	char line[1024];
	FILE *fp;
	int i;

	if (buf == NULL || size == 0)
		return 0;
	buf[0] = '\0';
	/* Windows のパス区切り（\）を / にする */
	snprintf(file, sizeof(file), "%s", path);
	for (i = 0; file[i] != '\0'; i++)
		if (file[i] == '\\')
			file[i] = '/';
	fp = fopen(file, "r");
	if (fp == NULL)
		return 0;
	for (i = 0; i <= line_no; i++)
	{
		if (fgets(line, sizeof(line), fp) == NULL)
		{
			fclose(fp);
			return 0;
		}
	}
	fclose(fp);
	line[strcspn(line, "\r\n")] = '\0';
	snprintf(buf, size, "%s", line);
	return 1;
}

int GetDbNameEVC(const char *eswx_path, char *db_name, unsigned int size)
{
	return read_line(eswx_path, 0, db_name, size);
}

int GetPassEVC(const char *eswx_path, char *pass, unsigned int size)
{
	return read_line(eswx_path, 1, pass, size);
}
