-- サンプル：ローカルDB（db/ESPDB.MDB、代替ではSQLite）。基準ごとの使用中の年度とDBバージョン
create table WK_ワーク1 (識別連番 integer primary key, 文字列 text, 数字列 real);
insert into WK_ワーク1 values (401, '2024年', 3);
insert into WK_ワーク1 values (406, '2024年', 1);
insert into WK_ワーク1 values (412, '2024年', 2);
