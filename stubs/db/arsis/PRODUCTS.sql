CREATE TABLE PRODUCTS (ProductID integer, ProductName varchar(100), BarCode varchar(16));
