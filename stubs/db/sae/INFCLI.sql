CREATE TABLE INFCLI (CVE_INFO integer, CVE_CLIE varchar(10), NOMBRE varchar(120), RFC varchar(15));
